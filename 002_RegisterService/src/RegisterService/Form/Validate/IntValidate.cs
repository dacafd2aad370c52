/*
 * Requires posted text to parse as a 32-bit int and treats whitespace-only input as empty:
 * required empties get 未填寫, and optional empties pass.
 */
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Validate
{
    class IntValidate : BaseForm, IFormValidate
    {
        private FormCollection _collection;
        public IntValidate(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public string Validate()
        {
            string s = "";
            string text = _collection[base.FieldName()];
            if (IsRequired() && (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text)))
            {
                s = ShowText() + "未填寫";
            }
            else if (!IsRequired() && (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text)))
            {
                return s; // Valid
            }
            else
            {
                int i = 0;
                // int.TryParse accepts surrounding spaces and a sign, so " -5 " passes, while
                // "12a", or "3000000000" (beyond Int32 range), gets 格式錯誤.
                if (!int.TryParse(text, out i))
                {
                    s = ShowText() + "格式錯誤";
                }
            }

            return s;
        }
    }
}

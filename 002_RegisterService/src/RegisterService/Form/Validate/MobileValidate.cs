/*
 * Flags a required mobile number left empty, and flags any posted value that doesn't match the
 * pattern; empty optional input passes.
 */
using System.Xml.Linq;
using System.Web.Mvc;
using System.Text.RegularExpressions;

namespace RegisterService.Form.Validate
{
    class MobileValidate : BaseForm, IFormValidate
    {
        private FormCollection _collection;
        public MobileValidate(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public string Validate()
        {
            string s = "";
            string text = _collection[base.FieldName()];
            if (string.IsNullOrEmpty(text) && base.IsRequired()) s = ShowText() + "未填寫";
            if (!string.IsNullOrEmpty(text))
            {
                // The pattern is anchored to exactly ten digits starting with 09, so "0912345678"
                // passes, while "912345678" or "0912-345-678" fails.
                Regex regex = new Regex(@"^09\d{8}$");
                if (!regex.IsMatch(text))
                    s = ShowText() + "格式錯誤";
            }
            return s;
        }
    }
}

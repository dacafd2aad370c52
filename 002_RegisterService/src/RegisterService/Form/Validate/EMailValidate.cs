/*
 * Flags a required e-mail left empty, and flags posted text when the regex finds no address
 * pattern in it; optional empty input stays valid.
 */
using System.Xml.Linq;
using System.Web.Mvc;
using System.Text.RegularExpressions;

namespace RegisterService.Form.Validate
{
    class EMailValidate : BaseForm, IFormValidate
    {
        private FormCollection _collection;
        public EMailValidate(XElement element, FormCollection collection)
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
                Regex regex = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", RegexOptions.Compiled);
                if (!regex.IsMatch(text))
                    s = ShowText() + "格式錯誤";
            }
            return s;
        }
    }
}

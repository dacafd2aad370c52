/*
 * Reports ShowText plus 未填寫 for a required date left empty, and ShowText plus 格式錯誤 for any posted
 * text that DateTime cannot parse; an empty result means valid.
 */
using System;
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Validate
{
    class DateValidate : BaseForm, IFormValidate
    {
        private FormCollection _collection;
        public DateValidate(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public string Validate()
        {
            string s = "";
            string text = _collection[base.FieldName()];
            if (string.IsNullOrEmpty(text) && base.IsRequired())
            {
                s = ShowText() + "未填寫";
            }
            else if (!string.IsNullOrEmpty(text))
            {
                DateTime dt;
                // TryParse follows the server's current culture, so which day and month orders are
                // accepted depends on it; an optional empty value never reaches this check.
                if (!DateTime.TryParse(text, out dt))
                {
                    s = ShowText() + "格式錯誤";
                }
            }
            return s;
        }
    }
}

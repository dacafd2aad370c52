/*
 * Checks presence only: it returns ShowText plus 未填寫 when the field is required and nothing was
 * posted, and an empty string, meaning valid, otherwise. No format rule applies.
 */
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Validate
{
    class AddressValidate : BaseForm, IFormValidate
    {
        private FormCollection _collection;
        public AddressValidate(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public string Validate()
        {
            string s = "";
            string text = _collection[base.FieldName()];
            if (string.IsNullOrEmpty(text) && base.IsRequired()) s = ShowText() + "未填寫";
            return s;
        }
    }
}

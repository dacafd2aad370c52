using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Validate
{
    /// <summary>
    /// Returns ShowText plus 未選擇 when a required single-select has no posted value; whether the
    /// value matches an existing Option is not checked here.
    /// </summary>
    class SingleSelectValidate : BaseForm, IFormValidate
    {
        private FormCollection _collection;
        public SingleSelectValidate(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public string Validate()
        {
            string s = "";
            string text = _collection[base.FieldName()];
            if (string.IsNullOrEmpty(text) && base.IsRequired()) s = ShowText() + "未選擇";
            return s;
        }
    }
}

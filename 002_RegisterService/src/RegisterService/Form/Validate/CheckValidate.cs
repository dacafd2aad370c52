/*
 * Always reports success with an empty string, so a check field is never flagged, whatever
 * IsRequired says or what was posted.
 */
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Validate
{
    class CheckValidate : BaseForm, IFormValidate
    {
        private FormCollection _collection;
        public CheckValidate(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public string Validate()
        {
            return "";
        }
    }
}

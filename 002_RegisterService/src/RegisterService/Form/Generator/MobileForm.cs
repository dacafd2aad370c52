/*
 * Produces a label and an empty text input with class mobilefield; as a BaseForm subclass it
 * tolerates a missing ShowText.
 */
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    class MobileForm : BaseForm, IFormGenerator
    {
        public MobileForm(XElement element)
            : base(element)
        {
        }

        public string Generate()
        {
            string html = "<label>{0}</label><input class=\"mobilefield\" id=\"{1}\" name=\"{1}\" type=\"text\" value=\"\" />";
            return string.Format(html, ShowText(), FieldName());
        }
    }
}

/*
 * Emits a label and an empty text input tagged emailfield; the field name serves as both id and
 * post name, and a missing ShowText yields an empty label.
 */
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    class EMailForm : BaseForm, IFormGenerator
    {
        public EMailForm(XElement element)
            : base(element)
        {
        }

        public string Generate()
        {
            string html = "<label>{0}</label><input class=\"emailfield\" id=\"{1}\" name=\"{1}\" type=\"text\" value=\"\" />";
            return string.Format(html, ShowText(), FieldName());
        }
    }
}

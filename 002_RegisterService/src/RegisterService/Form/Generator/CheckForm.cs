/*
 * Renders a checkbox with value "true", followed by ValueText as its caption; the BaseForm readers
 * make missing attributes render as empty text.
 */
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    class CheckForm : BaseForm, IFormGenerator
    {
        public CheckForm(XElement element)
            : base(element)
        {
        }

        public string Generate()
        {
            string html = "<label>{0}</label><input class=\"checkfield\" id=\"{1}\" name=\"{1}\" type=\"checkbox\" value=\"true\" />{2}";
            return string.Format(html, ShowText(), FieldName(), ValueText());
        }
    }
}

/*
 * Renders a labelled empty textarea with class textareafield whose id and name come from the
 * element name.
 */
using System.Linq;
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    public class TextAreaForm : IFormGenerator
    {
        private XElement _element;

        public TextAreaForm(XElement element)
        {
            _element = element;
        }

        public string Generate()
        {
            string html = "<label>{0}</label><textarea class=\"textareafield\" id=\"{1}\" name=\"{1}\" value=\"\"></textarea>";
            // A missing ShowText attribute causes a NullReferenceException.
            return string.Format(html, _element.Attributes("ShowText").FirstOrDefault().Value, _element.Name);
        }
    }
}

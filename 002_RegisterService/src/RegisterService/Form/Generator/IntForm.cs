/*
 * Produces a labelled empty text input of class intfield, keyed by the element name; numeric
 * checks happen only in validation.
 */
using System.Linq;
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    public class IntForm : IFormGenerator
    {
        private XElement _element;

        public IntForm(XElement element)
        {
            _element = element;
        }

        public string Generate()
        {
            string html = "<label>{0}</label><input class=\"intfield\" id=\"{1}\" name=\"{1}\" type=\"text\" value=\"\" />";
            // Throws if the ShowText attribute is missing.
            return string.Format(html, _element.Attributes("ShowText").FirstOrDefault().Value, _element.Name);
        }
    }
}

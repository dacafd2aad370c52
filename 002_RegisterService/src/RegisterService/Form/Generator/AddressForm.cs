/*
 * Renders a labelled empty text input with class addressfield, using the element name as both id
 * and name.
 */
using System.Linq;
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    public class AddressForm : IFormGenerator
    {
        private XElement _element;

        public AddressForm(XElement element)
        {
            _element = element;
        }

        public string Generate()
        {
            string html = "<label>{0}</label><input class=\"addressfield\" id=\"{1}\" name=\"{1}\" type=\"text\" value=\"\" />";
            // Throws when the ShowText attribute is absent, unlike the BaseForm readers.
            return string.Format(html, _element.Attributes("ShowText").FirstOrDefault().Value, _element.Name);
        }
    }
}

/*
 * Builds a labelled empty text input with class datefield; no date format is constrained here.
 */
using System.Linq;
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    public class DateForm : IFormGenerator
    {
        private XElement _element;

        public DateForm(XElement element)
        {
            _element = element;
        }

        public string Generate()
        {
            string html = "<label>{0}</label><input class=\"datefield\" id=\"{1}\" name=\"{1}\" type=\"text\" value=\"\" />";
            // A field without a ShowText attribute throws a NullReferenceException.
            return string.Format(html, _element.Attributes("ShowText").FirstOrDefault().Value, _element.Name);
        }
    }
}

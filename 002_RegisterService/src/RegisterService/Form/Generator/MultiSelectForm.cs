/*
 * Renders a multi-select field as one checkbox per Option, each labelled with the option's text
 * and carrying its value attribute.
 */
using System.Text;
using System.Linq;
using System.Xml.Linq;

namespace RegisterService.Form.Generator
{
    class MultiSelectForm : BaseForm, IFormGenerator
    {
        public MultiSelectForm(XElement element) : base(element)
        {
        }

        public string Generate()
        {
            string lableString = "<label>{0}</label> {1}";
            string liString = "<span class=\"multiselectoption\"><input class=\"multiselectform\" type=\"checkbox\" id=\"{0}\" name=\"{0}\" value=\"{1}\">{2}</span>";
            StringBuilder sb = new StringBuilder();
            foreach (XElement ele in _element.Elements("Option"))
            {
                // Every checkbox shares the field name, so the checked values post under one key,
                // which FormCollection joins with commas for MultiSelectFill to split.
                sb.Append(string.Format(liString, FieldName(), ele.Attributes("value").FirstOrDefault().Value, ele.Value));
            }
            return string.Format(lableString, ShowText(), sb.ToString());
        }
    }
}

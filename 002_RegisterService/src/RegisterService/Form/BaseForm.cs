/*
 * Wraps one field-definition XML element and reads its name and its ShowText, ValueText and
 * IsRequired attributes. When the element or the attribute is missing, each accessor returns an
 * empty string or false, so subclasses need no null checks of their own.
 */
using System.Linq;
using System.Xml.Linq;

namespace RegisterService.Form
{
    class BaseForm
    {
        internal XElement _element;

        public BaseForm(XElement element)
        {
            _element = element;
        }

        public string FieldName()
        {
            if(_element != null)
                return _element.Name.ToString();

            return "";
        }

        public string ShowText()
        {
            if (_element != null)
            {
                XAttribute xa = _element.Attributes("ShowText").FirstOrDefault();
                if (xa != null) return xa.Value;
            }

            return "";
        }

        public string ValueText()
        {
            if (_element != null)
            {
                XAttribute xa = _element.Attributes("ValueText").FirstOrDefault();
                if (xa != null) return xa.Value;
            }

            return "";
        }

        public bool IsRequired()
        {
            if (_element != null)
            {
                XAttribute xa = _element.Attributes("IsRequired").FirstOrDefault();
                // Only the exact lowercase text "true" counts, so "True" or "1" read as false.
                if (xa != null) return xa.Value == "true";
            }

            return false;
        }
    }
}

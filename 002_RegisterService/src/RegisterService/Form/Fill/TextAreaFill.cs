/*
 * Writes the posted multi-line text into the field element's value and returns the element itself;
 * an empty or absent post leaves the element as it was.
 */
using System;
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Fill
{
    class TextAreaFill : BaseForm, IFill
    {
        private  FormCollection _collection;
        public TextAreaFill(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public XElement Fill()
        {
            string s = _collection[FieldName()];
            if (!String.IsNullOrEmpty(s)) _element.Value = s;

            return _element;
        }
    }
}

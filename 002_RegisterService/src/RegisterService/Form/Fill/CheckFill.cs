/*
 * Writes the posted checkbox state into the field element as "true" or "false".
 */
using System;
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Fill
{
    class CheckFill : BaseForm, IFill
    {
        private FormCollection _collection;
        public CheckFill(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public XElement Fill()
        {
            string s = _collection[FieldName()];
            // An unchecked box is not posted, so a missing value becomes "false", and any posted
            // text other than "true" also becomes "false".
            if (!String.IsNullOrEmpty(s)) _element.Value = (s == "true") ? "true" : "false";
            else _element.Value = "false";

            return _element;
        }
    }
}

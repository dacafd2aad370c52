/*
 * Prunes a multi-select field element down to the Option children whose value attributes were
 * posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Fill
{
    class MultiSelectFill : BaseForm, IFill
    {
        private  FormCollection _collection;
        public MultiSelectFill(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public XElement Fill()
        {
            string s = _collection[FieldName()];
            if (string.IsNullOrEmpty(s)) s = "";

            string[] values = s.Split(',');  // e.g.  "option1,option3"
            // An Option without a value attribute throws here. With nothing posted the list is
            // [""], so only an option whose value is empty survives.
            _element.Elements("Option").Where(o => !values.Contains(o.Attribute("value").Value)).Remove();
            
            return _element;
        }
    }
}

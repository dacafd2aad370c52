/*
 * Reduces a single-select field element to the Option whose value attribute equals the posted
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web.Mvc;

namespace RegisterService.Form.Fill
{
    class SingleSelectFill : BaseForm, IFill
    {
        private FormCollection _collection;
        public SingleSelectFill(XElement element, FormCollection collection)
            : base(element)
        {
            _collection = collection;
        }

        public XElement Fill()
        {
           string value = _collection[FieldName()];
           if (string.IsNullOrEmpty(value)) value = "";

            // With no post, every option with a non-empty value is removed. Each Option must carry
            // a value attribute, or this throws.
            _element.Elements("Option")
                    .Where(o => o.Attribute("value").Value != value).Remove();
            
            return _element;
        }
    }
}

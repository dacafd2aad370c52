/*
 * Drives the per-type form classes over a definition element whose children are fields. Each
 * child's DataType attribute picks a generator, validator or filler from the same ten types, and
 * each child's element name is the form field name. FieldsToHtml renders the form, FieldsValidate
 * checks a post against it, and FillData copies posted values into the definitions. FillData
 * changes the definition elements in place and prunes select options, so rendering or validating
 * the same tree afterwards shows only the chosen options.
 */
using System.Linq;
using System.Text;
using System.Xml.Linq;
using RegisterService.Form;
using RegisterService.Form.Generator;
using RegisterService.Form.Validate;
using RegisterService.Form.Fill;
using System.Web.Mvc;

namespace RegisterService.Helper
{
    public class FormHelper
    {
        public static string FieldsToHtml(XElement element)
        {
            StringBuilder sb = new StringBuilder();
            XName xnDataType = "DataType";
            // Children are processed in document order, so the HTML fields appear in the same
            // order as in the definition.
            foreach (XElement ele in element.Elements())
            {
                IFormGenerator generator = null;
                // First throws InvalidOperationException when a child has no DataType attribute.
                // Matching is case-sensitive, so "String" matches no case and that field is
                // skipped.
                switch (ele.Attributes(xnDataType).First().Value)
                {
                    case "string":
                        generator = new StringForm(ele);
                        break;

                    case "singleselect":
                        generator = new SingleSelectForm(ele);
                        break;

                    case "mobile":
                        generator = new MobileForm(ele);
                        break;

                    case "email":
                        generator = new EMailForm(ele);
                        break;

                    case "check":
                        generator = new CheckForm(ele);
                        break;

                    case "date":
                        generator = new DateForm(ele);
                        break;

                    case "multiselect":
                        generator = new MultiSelectForm(ele);
                        break;

                    case "textarea":
                        generator = new TextAreaForm(ele);
                        break;

                    case "int":
                        generator = new IntForm(ele);
                        break;

                    case "address":
                        generator = new AddressForm(ele);
                        break;
                }

                // Types outside the ten cases produce no output at all, not even the wrapper div.
                if (generator != null)
                {
                    // Each fragment is wrapped in a div whose id is "formfield" plus the element
                    // name; for example, a child named Email gets formfieldEmail.
                    sb.AppendLine("<div class=\"formfield\" id=\"formfield" + ele.Name + "\">" + generator.Generate() + "</div>");
                }
            }
            return sb.ToString();
        }

        public static ValidateResult FieldsValidate(XElement element, FormCollection collection)
        {
            ValidateResult result = new ValidateResult();
            // This initial value is overwritten below from the error count.
            result.IsPass = true;
            XName xnDataType = "DataType";

            foreach (XElement ele in element.Elements())
            {
                IFormValidate validate = null;
                switch (ele.Attributes(xnDataType).First().Value)
                {
                    case "string":
                        validate = new StringValidate(ele, collection);
                        break;

                    case "singleselect":
                        validate = new SingleSelectValidate(ele, collection);
                        break;

                    case "mobile":
                        validate = new MobileValidate(ele, collection);
                        break;

                    case "email":
                        validate = new EMailValidate(ele, collection);
                        break;

                    case "check":
                        validate = new CheckValidate(ele, collection);
                        break;

                    case "date":
                        validate = new DateValidate(ele, collection);
                        break;

                    case "multiselect":
                        validate = new MultiSelectValidate(ele, collection);
                        break;

                    case "textarea":
                        validate = new TextAreaValidate(ele, collection);
                        break;

                    case "int":
                        validate = new IntValidate(ele, collection);
                        break;

                    case "address":
                        validate = new AddressValidate(ele, collection);
                        break;
                }

                if (validate != null)
                {
                    var validateResult = validate.Validate();
                    // Messages keep field order. Validators return "" to mean valid, so only real
                    // messages are collected.
                    if (validateResult != "") result.Errors.Add(validateResult);
                }
            }
            // The result passes only when there are no messages, so a definition with no children
            // passes.
            result.IsPass = result.Errors.Count == 0;
            return result;

        }

        public static XElement FillData(XElement element, FormCollection collection)
        {
            // A fresh Field root collects the results, one child per recognised field, in
            // definition order.
            XElement xe = new XElement("Field");
            XName xnDataType = "DataType";

            // Unrecognised children are dropped from the result rather than copied unfilled.
            foreach (XElement ele in element.Elements())
            {
                IFill fill = null;
                switch (ele.Attributes(xnDataType).First().Value)
                {
                    case "string":
                        fill = new StringFill(ele, collection);
                        break;

                    case "singleselect":
                        fill = new SingleSelectFill(ele, collection);
                        break;

                    case "mobile":
                        fill = new MobileFill(ele, collection);
                        break;

                    case "email":
                        fill = new EMailFill(ele, collection);
                        break;

                    case "check":
                        fill = new CheckFill(ele, collection);
                        break;

                    case "date":
                        fill = new DateFill(ele, collection);
                        break;

                    case "multiselect":
                        fill = new MultiSelectFill(ele, collection);
                        break;

                    case "textarea":
                        fill = new TextAreaFill(ele, collection);
                        break;

                    case "int":
                        fill = new IntFill(ele, collection);
                        break;

                    case "address":
                        fill = new AddressFill(ele, collection);
                        break;
                }

                // Fill returns the definition element itself, already modified. Add copies any
                // element that already has a parent, so the root receives copies and the original
                // tree keeps the changes as well.
                if(fill != null) xe.Add(fill.Fill());
            }

            return xe;
        }
    }
}

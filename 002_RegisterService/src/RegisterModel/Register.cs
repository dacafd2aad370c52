/*
 * A registration in one session group whose filled-in form is kept as XML text in Fields; EMail
 * and Mobile are not stored but read from that XML by element name each time they are got.
 */
using System;
using System.Xml.Linq;

namespace RegisterModel
{
    public class Register
    {
        public int RegID { get; set; }
        public int GroupID { get; set; }
        public int? MemberID { get; set; }
        public string RegNO { get; set; }
        public string Fields { get; set; }
        public string IP { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsDelete { get; set; }
        public SessionGroup SessionGroup { get; set; }

        /// <summary>
        /// Fields 裡 Field/EMail 的值(不存資料庫)
        /// </summary>
        public string EMail
        {
            get { return FieldText("EMail"); }
        }

        /// <summary>
        /// Fields 裡 Field/Mobile 的值(不存資料庫)
        /// </summary>
        public string Mobile
        {
            get { return FieldText("Mobile"); }
        }

        private string FieldText(string fieldname)
        {
            if (string.IsNullOrEmpty(Fields)) return null;

            // Casting a missing element to string gives null; Fields that is not well-formed XML
            // makes XElement.Parse throw.
            return (string)XElement.Parse(Fields).Element(fieldname);
        }
    }
}

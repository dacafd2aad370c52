/*
 * Snapshot of a registration's ids, number and Fields XML; the tests find the Fields from before
 * an update stored here.
 */
using System;

namespace RegisterModel
{
    public class RegisterLog
    {
        public int LogID { get; set; }
        public int RegID { get; set; }
        public int? MemberID { get; set; }
        public int GroupID { get; set; }
        public string RegNO { get; set; }
        public string Fields { get; set; }
        public DateTime LogDate { get; set; }
    }
}

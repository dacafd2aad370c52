/*
 * Member profile record: user and nick names, two e-mail addresses, a mobile number and a creation
 * date that may be null.
 */
using System;

namespace RegisterModel
{
    public class Member
    {
        public int MemberID { get; set; }
        public string UserName { get; set; }
        public string NickName { get; set; }
        public string PrimaryEmail { get; set; }
        public string SecondaryEmail { get; set; }
        public string MobilePhone { get; set; }
        public DateTime? CreatedDate { get; set; }
    }
}

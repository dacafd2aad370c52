/*
 * Plain record of a child row tied to a member by MemberID; Birthdate may be null.
 */
using System;

namespace RegisterModel
{
    public class Child
    {
        public int ChildID { get; set; }
        public int MemberID { get; set; }
        public string Name { get; set; }
        public string Gender { get; set; }
        public DateTime? Birthdate { get; set; }
    }
}

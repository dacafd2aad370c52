/*
 * Reads member and child profiles for a set of member ids. It uses raw SQL against the membership
 * database, reached through RegisterContext under the "MembershipContext" connection name.
 */
using RegisterModel;
using System.Collections.Generic;
using System.Linq;

namespace RegisterService
{
    public class MemberService
    {
        public List<Member> GetMemberList(int[] memberids)
        {
            // An empty array returns early, since it would otherwise build the clause "in ()". A
            // null array throws here when Length is read.
            if (memberids.Length == 0)
                return new List<Member>();

            using (RegisterContext context = new RegisterContext("MembershipContext"))
            {
                string sql = "select MemberID,UserName,NickName,PrimaryEmail,SecondaryEmail,MobilePhone,CreatedDate from HS_MemberProfile " + 
                    " where memberid in ({0})";

                // The ids are joined into the IN list, so {3, 5} becomes "where memberid in
                // (3,5)".
                return (from o in context.Database.SqlQuery<Member>(string.Format(sql, string.Join(",", memberids.Select(o => o.ToString()).ToArray()))) 
                        select o).ToList();
            }
        }

        public List<Child> GetChildList(int[] memberids)
        {
            if (memberids.Length == 0)
                return new List<Child>();

            using (RegisterContext context = new RegisterContext("MembershipContext"))
            {
                // Children with neither date after 1900/1/1 are skipped. Otherwise the returned
                // Birthdate holds the birth date when it is set, and the due date when it is not.
                string sql = @"select 
                                ChildID,MemberID,Name,Gender,
                                Case when Birthdate > '1900/1/1' then Birthdate else DueDate end as 'Birthdate'
                                from hs_childprofile where memberid in ({0}) and IsDelete = 0 and (BirthDate > '1900/1/1' or DueDate >'1900/1/1')";

                return (from o in context.Database.SqlQuery<Child>(string.Format(sql, string.Join(",", memberids.Select(o => o.ToString()).ToArray()))) 
                        select o).ToList();
            }
        }
    }
}

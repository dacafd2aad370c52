/*
 * Loads a member's profile row by id through the "Membership" connection with a parameterized raw
 * SQL query.
 */
using MixForActivity201888.Models;
using System.Data.Entity;
using Mono.Data.Sqlite;
using System.Linq;

namespace MixForActivity201888.Service
{
  public class MemberService
  {
    public MemberProfile GetMember(int memberid)
    {
      using (var context = new DbContext("Membership"))
      {

        string sql = @"select MemberID,UserName,NickName,SecondaryEmail,HomePhone,MobilePhone,Address
                                from HS_MemberProfile where memberid = @memberid";

        // FirstOrDefault gives null when no row matches, and callers treat that as not logged in.
        return context.Database.SqlQuery<MemberProfile>(sql
          , new SqliteParameter("@memberid", memberid)).FirstOrDefault();

      }
    }
  }

}

// Stand-in for NorviNoUtility (the portal's sign-in library, not served here): a plain stand-in, not the portal.
// MemberHelper.GetMember reads the "profile" cookie (uid=…&mid=…&uname=…&unick=…&em=…&sem=…, each value
// encrypted as HYHelper2017.StringHelper.decrypt reads it) and returns the member, or null.
using System.Linq;
using System.Web;
using NorviNoUtility.Models;

namespace NorviNoUtility.Models
{
    public class WebMember
    {
        public int MemberID { get; set; }
        public string UserName { get; set; }
        public string NickName { get; set; }
        public string Account { get; set; }
        public string Email { get; set; }
    }
}

namespace NorviNoUtility.Member
{
    public class MemberHelper
    {
        public static WebMember GetMember(string key)
        {
            HttpCookie cookie = HttpContext.Current == null ? null : HttpContext.Current.Request.Cookies["profile"];
            if (cookie == null || string.IsNullOrEmpty(cookie.Value))
                return null;

            string[] names = { "uid", "mid", "uname", "unick", "em" };
            var values = names.Select(name => cookie.Value.Split('&').Where(o => o.StartsWith(name + "="))
                .Select(o => HYHelper2017.StringHelper.decrypt(o.Substring(name.Length + 1), key)).FirstOrDefault()).ToArray();
            int memberid;
            if (values.Any(o => o == null || !o.Item1) || !int.TryParse(values[1].Item2, out memberid))
                return null;

            return new WebMember
            {
                Account = values[0].Item2,
                MemberID = memberid,
                UserName = values[2].Item2,
                NickName = values[3].Item2,
                Email = values[4].Item2
            };
        }
    }
}

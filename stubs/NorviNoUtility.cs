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

            var values = cookie.Value.Split('&').Select(o => o.Split(new[] { '=' }, 2))
                .ToDictionary(o => o[0], o => o.Length > 1 ? HYHelper2017.StringHelper.decrypt(o[1], key) : null);
            int memberid;
            if (!new[] { "uid", "mid", "uname", "unick", "em" }.All(o => values.ContainsKey(o) && values[o] != null && values[o].Item1)
                || !int.TryParse(values["mid"].Item2, out memberid))
                return null;

            return new WebMember
            {
                Account = values["uid"].Item2,
                MemberID = memberid,
                UserName = values["uname"].Item2,
                NickName = values["unick"].Item2,
                Email = values["em"].Item2
            };
        }
    }
}

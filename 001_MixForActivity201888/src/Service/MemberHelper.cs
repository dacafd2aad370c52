/*
 * Wraps the current-member lookup and logout. GetMember converts the utility library's member into
 * the local WebMember, passing the EncryptPwd app setting as the key. It returns null outside a
 * request or when no member is found. Logout expires the "profile" cookie only when its sem field
 * decrypts to a non-empty value. GetCookie splits that cookie's value on '&' and reads each field
 * by a fixed position and prefix length.
 */
using NorviNoUtility.Models;
using System.Configuration;
using System.Web;

namespace MixForActivity201888.Service
{
  public class MemberHelper
  {
    /// <summary>
    /// 取出目前的會員
    /// </summary>
    /// <returns></returns>
    public static WebMember GetMember()
    {
      if (HttpContext.Current != null)
      {
        NorviNoUtility.Models.WebMember model = NorviNoUtility.Member.MemberHelper.GetMember(ConfigurationManager.AppSettings["EncryptPwd"].ToString());
        if (model != null)
        {
          // Only these five fields are copied, so UserID stays null.
          return new WebMember
          {
            UserName = model.UserName,
            NickName = model.NickName,
            Account = model.Account,
            Email = model.Email,
            MemberID = model.MemberID
          };
        }
      }
      return null;
    }

    /// <summary>
    /// 登出
    /// </summary>
    public static void Logout()
    {
      HttpContext context = HttpContext.Current;
      if (context != null)
      {
        HttpCookie myCookie = context.Request.Cookies["profile"];

        if (GetCookie("sem", myCookie) != "")
        {
          myCookie.HttpOnly = true;
          // A past expiry, re-sent with SetCookie, makes the browser drop the cookie; the Domain
          // must match the one the cookie was issued for.
          myCookie.Expires = System.DateTime.Now.AddYears(-1);
          myCookie.Domain = ".portal.example";
          context.Response.SetCookie(myCookie);
        }
      }
    }

    /// <summary>
    /// 取出cookie值
    /// </summary>
    /// <param name="name"></param>
    /// <param name="myCookie"></param>
    /// <returns></returns>
    private static string GetCookie(string name, HttpCookie myCookie)
    {
      if (myCookie == null)
      {
        return "";
      }

      string value = myCookie.Value;
      string str = string.Empty;

      // Each name maps to a fixed index and a fixed prefix length to drop; for example, if part 4
      // were "em=XYZ", Substring(3) gives "XYZ".
      string[] arrVar = value.Split(new char[] { '&' });

      switch (name)
      {
        case "uid":
          str = arrVar[0].Substring(4);
          break;

        case "mid":
          str = arrVar[1].Substring(4);
          break;

        case "uname":
          str = arrVar[2].Substring(6);
          break;

        case "unick":
          str = arrVar[3].Substring(6);
          break;

        case "em":
          str = arrVar[4].Substring(3);
          break;

        case "sem":
          //多裝一個避免等於0
          if (arrVar.Length > 5)
          { str = arrVar[5].Substring(4); }
          break;
      }

      // Whatever string was picked is decrypted, including an empty one for an unknown name or a
      // missing sem, and Item2 of the result is returned.
      str = HYHelper2017.StringHelper.decrypt(str, ConfigurationManager.AppSettings["EncryptPwd"]).Item2;

      return str;
    }
  }

  /// <summary>
  /// Member identity as used by the controller, filled only by GetMember.
  /// </summary>
  public class WebMember
  {
    public int MemberID { get; set; }
    public string NickName { get; set; }
    public string UserName { get; set; }
    public string Email { get; set; }
    public string UserID { get; set; }
    public string Account { get; set; }
  }
}

/*
 * Serves an activity sign-up page and handles its form post. Apply fills view data from the
 * logged-in member and their profile row so the page can pre-fill contact details. Register runs a
 * chain of checks: the session id, login and profile, the registration window, and capacity. It
 * then validates the posted fields against an XML field definition and stores a registration. It
 * may also email a confirmation. Every Register outcome is returned as JSON PostResult-shaped
 * data, where Message carries an error text, joined validation errors or the registration number.
 */
using NorviNoUtility;
using MixForActivity201888.Models;
using MixForActivity201888.Service;
using RegisterModel;
using RegisterService;
using RegisterService.Helper;
using System;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;
using System.Xml.Linq;

namespace MixForActivity201888.Controllers
{
  public class HomeController : Controller
  {
    public ActionResult Index()
    {
      return View();
    }

    public ActionResult Apply()
    {
      // Null when there is no request context or no current member; the view then sees only
      // IsLogin false.
      var member = MemberHelper.GetMember();

      //先設定預設為沒登入
      ViewBag.IsLogin = false;
      //確認是否登入，取出會員資料
      if (member != null)
      {
        //取得會員資料表需要的資料
        var service = new MixForActivity201888.Service.MemberService();

        MemberProfile memberprofile = service.GetMember(member.MemberID);

        // A member without a profile row is treated the same as not logged in.
        if (memberprofile != null)
        {
          ViewBag.IsLogin = true;
          // Display name falls back to NickName when UserName is null or empty.
          ViewBag.Name = string.IsNullOrEmpty(member.UserName) ? member.NickName : member.UserName;
          ViewBag.EMail = member.Email; //帳號
          ViewBag.HomePhone = memberprofile.HomePhone;
          ViewBag.MobilePhone = memberprofile.MobilePhone;
          ViewBag.Address = memberprofile.Address;
        }
      }
      return View();
    }

    /// <summary>
    /// 報名流程
    /// </summary>
    /// <param name="collection"></param>
    /// <returns></returns>
    [HttpPost]
    [ValidateAntiForgeryToken]
    public ActionResult Register(FormCollection collection)
    {
      PostResult result = new PostResult();

      RegService regservice = new RegService();

      // Convert.ToInt32 turns a missing value into 0, which fails the check below; a non-numeric
      // value throws FormatException.
      var sessionid = Convert.ToInt32(collection["rbListSession"]);
      var sessionlist = new int[] { 103, 104, 105 };
      // Only session ids 103, 104 and 105 are accepted, and this check runs before login is looked
      // at.
      if (!sessionlist.Any(o => o == sessionid))
      {
        return Json(new { Status = false, Message = "場次錯誤" });
      }
      WebMember member = MemberHelper.GetMember();
      //確認是否登入，取出會員資料
      if (member == null)
      {
        return Json(new { Status = false, Message = "nologin" });
      }
      //取得會員資料表需要的資料
      var service = new MixForActivity201888.Service.MemberService();

      MemberProfile memberprofile = service.GetMember(member.MemberID);

      if (memberprofile == null)
      {
        return Json(new { Status = false, Message = "nologin" });
      }

      // Identity fields are added from server-side member data so validation and FillData see
      // them; NameValueCollection.Add appends to an existing key rather than replacing it.
      collection.Add("Name", string.IsNullOrEmpty(member.UserName) ? member.NickName : member.UserName);
      collection.Add("EMail", member.Email);
      collection.Add("MobilePhone", memberprofile.MobilePhone);

      SessionGroup sessiongroup = regservice.GetSessionGroup(sessionid);

      // A null start or end date leaves that side of the window open; both sides compare against
      // local server time.
      if (sessiongroup.RegStartDate.HasValue && DateTime.Now < sessiongroup.RegStartDate.Value)
      {
        result.Message = "尚未開始報名";
      }

      if (sessiongroup.RegEndDate.HasValue && DateTime.Now > sessiongroup.RegEndDate.Value)
      {
        result.Message = "報名已截止";
      }

      // Capacity and field validation run only when neither window check set a message.
      if (string.IsNullOrEmpty(result.Message))
      {
        // A null Limit means no cap.
        if (sessiongroup.Limit.HasValue && sessiongroup.CurrentRegister.Value >= sessiongroup.Limit.Value)
        {
          result.Message = "已額滿";
        }
        else
        {
          // The group's own field XML wins; the parent Session's is used when the group's is null
          // or empty, and XElement.Parse throws on malformed XML.
          XElement xele = XElement.Parse(
            string.IsNullOrEmpty(sessiongroup.Fields) ? sessiongroup.Session.Fields : sessiongroup.Fields);

          RegisterService.Form.Validate.ValidateResult validateresult = FormHelper.FieldsValidate(xele, collection);

          if (validateresult.IsPass)
          {
            Register register = new Register();
            register.GroupID = sessionid;
            register.CreateDate = DateTime.Now;
            register.IP = this.Request.UserHostAddress;
            // The field XML, filled with the posted values, is stored serialized as the
            // registration's data.
            register.Fields = FormHelper.FillData(xele, collection).ToString();
            register.MemberID = member.MemberID;
            // The same email or mobile already in this session group blocks a second sign-up.
            if (regservice.IsSessionGroupEMailExist(register.EMail, sessionid) ||
               regservice.IsSessionGroupMobileExist(register.Mobile, sessionid))
            {
              result.Message = "您已報名過本活動，謝謝您的支持。";
            }
            else
            {
              regservice.AddRegister(register);
              result.Message = register.RegNO;

              // The stored registration is reloaded by id to build the mail body.
              Register viewer = regservice.GetRegister(register.RegID);

              // Mail goes out if either the group or its parent session has IsSendMail true; null
              // counts as false.
              if ((sessiongroup.IsSendMail.HasValue && sessiongroup.IsSendMail.Value) || (sessiongroup.Session.IsSendMail.HasValue && sessiongroup.Session.IsSendMail.Value))
              {
                //發送Mail
                try
                {
                  MailHelper.SendMail(MailHelper.GenMailContent(viewer), ConfigurationManager.AppSettings["MailHost"],
                    ConfigurationManager.AppSettings["MailFrom"], register.EMail);
                }
                catch (Exception ex)
                {
                  // A mail failure is only logged to Elmah, so the registration still reports
                  // success.
                  Elmah.ErrorLog.GetDefault(this.HttpContext.ApplicationInstance.Context).Log(new Elmah.Error(ex));
                }
              }

              // This is the only path that sets Status true.
              result.Status = true;
              result.Message = register.RegNO;
            }
          }
          else
          {
            // All validation errors become one message separated by carriage returns.
            result.Message = string.Join("\r", validateresult.Errors.ToArray());
          }
        }
      }

      // On window, capacity, duplicate or validation failures, Status stays false from the
      // PostResult constructor.
      return Json(result);
    }
  }
}

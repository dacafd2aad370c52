/*
 * Integration tests of HomeController and the site's MemberHelper under a hand-made HttpContext:
 * each test loads a fresh database through TestDatabase, signs in by putting an encrypted profile
 * cookie on the request, and reads Register's JSON answer by reflection. ReceiveMail plays a mail
 * server on loopback port 25 to catch the confirmation, and has to be started before Register
 * sends.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using MixForActivity201888.Controllers;
using MixForActivity201888.Service;
using Xunit;

namespace MixForActivity201888.Tests
{
    public class HomeControllerTests
    {
        /// <summary>
        /// MemberID 1 has this row and matches ProfileCookie(1); ProfileCookie(2) names a member
        /// with no row.
        /// </summary>
        private const string Member = @"insert into HS_MemberProfile (MemberID, UserName, NickName, PrimaryEmail, HomePhone, MobilePhone, Address)
  values (1, '王小明', 'ming', 'ming@example.com', '02-23456789', '0912345678', '台北市');";

        private static readonly string Seed = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Seed.sql"));

        static HomeControllerTests()
        {
            // Mono hands ConfigurationManager to ASP.NET's configuration when System.Web's runtime starts, and outside
            // a host that finds no application settings: keep the test's App.config in force.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object appConfig = configSystem.GetValue(null);
            new HttpRequest("", "http://127.0.0.1/", "");
            configSystem.SetValue(null, appConfig);
        }

        /// <summary>
        /// The portal's "profile" cookie, each value encrypted the way HYHelper2017.StringHelper.decrypt reads it
        /// </summary>
        private static string ProfileCookie(int memberid)
        {
            // Encrypts as the stub's decrypt reads: key from SHA-256 of the UTF-8 test-key, the
            // fresh random IV of Aes.Create ahead of the ciphertext, all in Base64.
            Func<string, string> encrypt = text =>
            {
                using (Aes aes = Aes.Create())
                using (SHA256 sha = SHA256.Create())
                {
                    aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes("test-key"));
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    return Convert.ToBase64String(aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length)).ToArray());
                }
            };
            return "uid=" + encrypt("ming") + "&mid=" + encrypt(memberid.ToString()) + "&uname=" + encrypt("")
                + "&unick=" + encrypt("小明") + "&em=" + encrypt("ming@example.com") + "&sem=" + encrypt("ming@example.com");
        }

        private static HomeController Controller(string cookie)
        {
            // MemberHelper reads the static HttpContext.Current, so a controller has to be used
            // before the next Controller call replaces that context, as each test does.
            HttpContext.Current = null;
            var request = new HttpRequest("", "http://127.0.0.1/Home/Register", "");
            if (cookie != null) request.Cookies.Add(new HttpCookie("profile", cookie));
            HttpContext.Current = new HttpContext(request, new HttpResponse(new StringWriter()));
            HttpContext.Current.ApplicationInstance = new HttpApplication();
            var controller = new HomeController();
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
            return controller;
        }

        private static object Answer(ActionResult result, string name)
        {
            // Status and Message are read by property name, so they must match the names in the
            // object Register returns.
            object data = ((JsonResult)result).Data;
            return data.GetType().GetProperty(name).GetValue(data);
        }

        private static object Register(string cookie, string session, string mobile)
        {
            return Answer(Controller(cookie).Register(new FormCollection { { "rbListSession", session }, { "Mobile", mobile } }), "Message");
        }

        /// <summary>
        /// Takes one mail on 127.0.0.1:25, the MailHost of the test's App.config, and gives back the conversation
        /// </summary>
        private static Task<string> ReceiveMail()
        {
            // The listener starts here and not inside the task, so the port is open as soon as
            // this call returns.
            var listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    var mail = new StringBuilder();
                    bool data = false;
                    writer.WriteLine("220 localhost");
                    // A minimal SMTP dialogue: 250 for each command, 354 after DATA, message lines
                    // passed over until the lone dot, then 250 again; it ends at QUIT and keeps
                    // every line received.
                    for (string line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
                    {
                        mail.AppendLine(line);
                        if (data && line != ".") continue;
                        data = line == "DATA";
                        writer.WriteLine(data ? "354 go on" : "250 OK");
                    }
                    writer.WriteLine("221 bye");
                    listener.Stop();
                    return mail.ToString();
                }
            });
        }

        [Fact]
        public void Apply_ShowsTheSignedInMember()
        {
            TestDatabase.Create("", Member);

            var visitor = Controller(null);
            Assert.IsType<ViewResult>(visitor.Apply());
            Assert.False(visitor.ViewBag.IsLogin);

            var controller = Controller(ProfileCookie(1));
            controller.Apply();
            Assert.True(controller.ViewBag.IsLogin);
            // Name equals the cookie's unick value, not either name in the row; the phones and
            // address are the row's.
            Assert.Equal("小明", controller.ViewBag.Name);
            Assert.Equal("ming@example.com", controller.ViewBag.EMail);
            Assert.Equal("02-23456789", controller.ViewBag.HomePhone);
            Assert.Equal("0912345678", controller.ViewBag.MobilePhone);
            Assert.Equal("台北市", controller.ViewBag.Address);
        }

        [Fact]
        public void Register_RefusesWrongSessionsVisitorsAndClosedOrFullGroups()
        {
            // Group 103 opens far in the future, 104 has already closed and 105 takes no one.
            TestDatabase.Create(Seed + @"
update SessionGroup set RegStartDate = '2099-01-01 00:00:00' where GroupID = 103;
update SessionGroup set RegEndDate = '2018-08-01 00:00:00' where GroupID = 104;
update SessionGroup set [Limit] = 0 where GroupID = 105;", Member);
            string cookie = ProfileCookie(1);

            // Group 106 is refused as 場次錯誤; for 103, nologin comes before the not-yet-open answer,
            // both with no cookie and for member 2, whose cookie decrypts but who has no profile
            // row.
            Assert.Equal("場次錯誤", Register(cookie, "106", "0912345678"));
            Assert.Equal("nologin", Register(null, "103", "0912345678"));
            Assert.Equal("nologin", Register(ProfileCookie(2), "103", "0912345678"));
            Assert.Equal("尚未開始報名", Register(cookie, "103", "0912345678"));
            Assert.Equal("報名已截止", Register(cookie, "104", "0912345678"));
            Assert.Equal("已額滿", Register(cookie, "105", "0912345678"));
            // No refusal writes a row; SQLite returns count(*) as a long.
            Assert.Equal(0L, TestDatabase.Scalar("select count(*) from Register"));
        }

        [Fact]
        public void Register_ValidatesSavesMailsAndRefusesTheSameMemberTwice()
        {
            TestDatabase.Create(Seed, Member);
            Task<string> mail = ReceiveMail();
            string cookie = ProfileCookie(1);

            // Empty and malformed mobiles are refused before saving and use up no number, since
            // the first accepted entry still gets 103-00001.
            Assert.Equal("手機未填寫", Register(cookie, "103", ""));
            Assert.Equal("手機格式錯誤", Register(cookie, "103", "12345"));

            var result = Controller(cookie).Register(new FormCollection { { "rbListSession", "103" }, { "Mobile", "0912345678" } });
            Assert.Equal(true, Answer(result, "Status"));
            Assert.Equal("103-00001", Answer(result, "Message"));
            // Saved under member 1 with Name filled in from the sign-in, though the form never
            // posted a Name.
            Assert.Equal(1, Convert.ToInt32(TestDatabase.Scalar("select MemberID from Register where RegNO = '103-00001' and Fields like '%<Name%>小明</Name>%'")));
            Assert.True(mail.Wait(10000));
            // The mail goes to the member's e-mail and quotes the registration number.
            Assert.Contains("RCPT TO:<ming@example.com>", mail.Result);
            Assert.Contains("103-00001", mail.Result);

            // A second entry by member 1 in group 103 is refused even with another mobile, while
            // group 104 takes it and numbers it from 00001.
            Assert.Equal("您已報名過本活動，謝謝您的支持。", Register(cookie, "103", "0987654321"));
            Assert.Equal("104-00001", Register(cookie, "104", "0912345678"));
        }

        [Fact]
        public void Register_AnswersWhenTheMailCannotBeSent()
        {
            TestDatabase.Create(Seed, Member);

            // No listener is started here, so sending fails, yet the number still comes back.
            Assert.Equal("103-00001", Register(ProfileCookie(1), "103", "0912345678"));
        }

        [Fact]
        public void MemberHelper_ReadsTheCookieAndLogoutExpiresIt()
        {
            Controller(ProfileCookie(7));
            var member = MemberHelper.GetMember();
            Assert.Equal(7, member.MemberID);
            Assert.Equal("ming", member.Account);
            Assert.Equal("ming@example.com", member.Email);

            MemberHelper.Logout();
            // Logout answers with the profile cookie set to expire between two years and six
            // months ago, which makes a browser drop it.
            Assert.Contains("profile", HttpContext.Current.Response.Cookies.AllKeys);
            HttpCookie sent = HttpContext.Current.Response.Cookies["profile"];
            Assert.True(sent.Expires < DateTime.Now.AddMonths(-6) && sent.Expires > DateTime.Now.AddYears(-2));

            // Values that are not Base64 fail to decrypt, so GetMember gives null instead of a
            // member.
            Controller("uid=bad&mid=bad&uname=bad&unick=bad&em=bad");
            Assert.Null(MemberHelper.GetMember());
        }
    }
}

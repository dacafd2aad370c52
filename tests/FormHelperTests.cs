/*
 * Unit tests of FormHelper and MailHelper on a sample form, a Field element with one child per
 * field whose DataType picks the input and whose ShowText names it in labels and messages. The
 * form is rendered to HTML, checked against and filled with posted values, and a registration
 * becomes a mail by replacing <!--Name--> placeholders; the asserts fix the exact markup, the
 * error texts and their order.
 */
using System.Linq;
using System.Web.Mvc;
using System.Xml.Linq;
using RegisterModel;
using RegisterService.Helper;
using Xunit;

namespace MixForActivity201888.Tests
{
    public class FormHelperTests
    {
        /// <summary>
        /// One field of each DataType; only Name, EMail and Mobile are required, and the two
        /// selects list Option children by value.
        /// </summary>
        private static XElement Fields()
        {
            return XElement.Parse(@"<Field>
  <Name DataType=""string"" ShowText=""姓名"" IsRequired=""true"" />
  <EMail DataType=""email"" ShowText=""電子郵件"" IsRequired=""true"" />
  <Mobile DataType=""mobile"" ShowText=""手機"" IsRequired=""true"" />
  <Birthday DataType=""date"" ShowText=""生日"" />
  <Age DataType=""int"" ShowText=""年齡"" />
  <Agree DataType=""check"" ShowText=""同意"" ValueText=""我同意"" />
  <Size DataType=""singleselect"" ShowText=""尺寸""><Option value=""S"">小</Option><Option value=""L"">大</Option></Size>
  <Food DataType=""multiselect"" ShowText=""餐點""><Option value=""1"">葷</Option><Option value=""2"">素</Option><Option value=""3"">蛋</Option></Food>
  <Memo DataType=""textarea"" ShowText=""備註"" />
  <Address DataType=""address"" ShowText=""地址"" />
</Field>");
        }

        [Fact]
        public void FieldsToHtml_GivesEachDataTypeItsInput()
        {
            string html = FormHelper.FieldsToHtml(Fields());

            Assert.Contains("<label>姓名</label><input class=\"stringfield\" id=\"Name\" name=\"Name\" type=\"text\"", html);
            Assert.Contains("<input class=\"emailfield\" id=\"EMail\"", html);
            Assert.Contains("<input class=\"mobilefield\" id=\"Mobile\"", html);
            Assert.Contains("<input class=\"datefield\" id=\"Birthday\"", html);
            Assert.Contains("<input class=\"intfield\" id=\"Age\"", html);
            Assert.Contains("type=\"checkbox\" value=\"true\" />我同意", html);
            // Each Option becomes its own radio or checkbox under the field's name, with its text
            // after the tag.
            Assert.Contains("<input class=\"singleselectform\" type=\"radio\" id=\"Size\" name=\"Size\" value=\"L\">大", html);
            Assert.Contains("<input class=\"multiselectform\" type=\"checkbox\" id=\"Food\" name=\"Food\" value=\"2\">素", html);
            Assert.Contains("<textarea class=\"textareafield\" id=\"Memo\"", html);
            Assert.Contains("<input class=\"addressfield\" id=\"Address\"", html);
            // The output opens with the first field's wrapper, whose id is formfield plus the
            // element name.
            Assert.StartsWith("<div class=\"formfield\" id=\"formfieldName\">", html);
        }

        [Fact]
        public void FieldsValidate_ReportsEmptyRequiredAndBadFormats()
        {
            var result = FormHelper.FieldsValidate(Fields(), new FormCollection
            {
                { "EMail", "not-an-email" }, { "Mobile", "12345" }, { "Birthday", "2018-13-45" }, { "Age", "ten" }
            });

            Assert.False(result.IsPass);
            // Errors follow field order as ShowText plus 未填寫 for an empty required field or 格式錯誤
            // for a bad value: Name was not posted, the rest fail their format, and the birthday
            // has month 13.
            Assert.Equal(new[] { "姓名未填寫", "電子郵件格式錯誤", "手機格式錯誤", "生日格式錯誤", "年齡格式錯誤" }, result.Errors);
        }

        [Fact]
        public void FieldsValidate_PassesAGoodForm()
        {
            var result = FormHelper.FieldsValidate(Fields(), new FormCollection
            {
                { "Name", "王小明" }, { "EMail", "ming@example.com" }, { "Mobile", "0912345678" }, { "Birthday", "2010/5/1" }, { "Age", "8" }
            });

            // A slashed date passes as a date and 0912345678 as a mobile; fields that are not
            // required may be missing.
            Assert.True(result.IsPass);
            Assert.Empty(result.Errors);
        }

        [Fact]
        public void FillData_KeepsWhatWasChosen()
        {
            XElement filled = FormHelper.FillData(Fields(), new FormCollection
            {
                { "Name", "王小明" }, { "Agree", "true" }, { "Size", "L" }, { "Food", "1,3" }
            });

            // The root and each element's attributes are kept and the posted text becomes the
            // value; selects keep only the chosen Options, the comma list 1,3 keeping two, and
            // fields not posted stay with empty text.
            Assert.Equal("Field", filled.Name);
            Assert.Equal("王小明", filled.Element("Name").Value);
            Assert.Equal("string", filled.Element("Name").Attribute("DataType").Value);
            Assert.Equal("true", filled.Element("Agree").Value);
            Assert.Equal(new[] { "L" }, filled.Element("Size").Elements("Option").Select(o => o.Attribute("value").Value));
            Assert.Equal(new[] { "1", "3" }, filled.Element("Food").Elements("Option").Select(o => o.Attribute("value").Value));
            Assert.Equal("", filled.Element("Memo").Value);
        }

        /// <summary>
        /// Builds Register, SessionGroup, Session and Activity as GenMailContent walks them; the
        /// group sets GroupName and Place, the session the rest, and the arguments give the group a
        /// subject and content.
        /// </summary>
        private static Register MailRegister(string groupSubject, string groupContent)
        {
            var activity = new Activity { ActivityName = "親子活動" };
            var session = new Session
            {
                Activity = activity, SessionName = "台北場", Lecturer = "陳老師", Place = "會館", Time = "8/8 下午",
                MailSubject = "<!--ActivityName-->報名成功", MailContent = "場次的內容"
            };
            var group = new SessionGroup { Session = session, GroupName = "上午班", Place = "二樓", MailSubject = groupSubject, MailContent = groupContent };
            return new Register
            {
                SessionGroup = group, GroupID = 103, RegNO = "103-00001",
                Fields = "<Field><Name DataType=\"string\">Ming &lt;Wang&gt;</Name><Agree DataType=\"check\">true</Agree></Field>"
            };
        }

        [Fact]
        public void GenMailContent_FillsEachPlaceholderPreferringTheGroup()
        {
            var mail = MailHelper.GenMailContent(MailRegister(null,
                "<!--ActivityName-->|<!--SessionName-->|<!--GroupName-->|<!--RegNO-->|<!--GroupID-->|<!--Lecturer-->|<!--Place-->|<!--Time-->|<!--Name-->|<!--Agree-->"));

            Assert.Equal("親子活動報名成功", mail.Subject);
            // The subject is the session's since the group's is null; Place comes from the group,
            // Lecturer and Time from the session, the Name text keeps its XML escaping, and the
            // Agree placeholder is left as written.
            Assert.Equal("親子活動|台北場|上午班|103-00001|103|陳老師|二樓|8/8 下午|Ming &lt;Wang&gt;|<!--Agree-->", mail.Content);
        }

        [Fact]
        public void GenMailContent_IsNullWithoutSubjectOrContent()
        {
            var register = MailRegister(null, null);
            register.SessionGroup.Session.MailContent = "";

            // No subject or content on the group and empty content on the session yield null, as a
            // null Register does.
            Assert.Null(MailHelper.GenMailContent(register));
            Assert.Null(MailHelper.GenMailContent(null));
        }
    }
}

using System.Linq;
using RegisterService;
using RegisterModel;
using Xunit;

namespace MixForActivity201888.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Smoke()
        {
            TestDatabase.Create(@"insert into Activity values (1,'A',0); insert into Session (SessionID,ActivityID,SessionName,Fields) values (10,1,'S','<Field><EMail DataType=""email"" /></Field>');
insert into SessionGroup (GroupID,SessionID,GroupName,[Limit]) values (103,10,'G',5);");
            var rs = new RegService();
            var r = new Register { GroupID = 103, CreateDate = System.DateTime.Now, Fields = "<Field><EMail DataType=\"email\">a@b.com</EMail></Field>", MemberID = 7 };
            rs.AddRegister(r);
            Assert.Equal("103-00001", r.RegNO);
            Assert.True(rs.IsSessionGroupEMailExist("a@b", 103));
            Assert.Equal(1, rs.GetRegisterList(103, 10, 1, "a@b").Count);
            Assert.Equal(1, rs.GetRegisterList(103, 10, 1, "7").Count);
            Assert.Equal(1, rs.GetRegisterDataReportList(103).Single().Count);
            Assert.Equal(1, rs.GetSessionGroup(103).CurrentRegister);
        }
    }
}

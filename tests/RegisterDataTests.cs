/*
 * Tests of the data services over a seed of activities 1 and 2 (2 deleted), sessions 10 and 11
 * under 1, groups 103 to 105, and six registrations added through RegService, one already deleted.
 * The asserts show deleted rows left out of lists, counts and duplicate checks, numbers counted
 * per group from 00001, a group's Fields taking the place of its session's, and members and
 * children read from the membership tables.
 */
using System;
using System.Linq;
using RegisterModel;
using RegisterService;
using Xunit;

namespace MixForActivity201888.Tests
{
    public class RegisterDataTests
    {
        /// <summary>
        /// Group 104 has its own Size field with only X; 103 uses session 10's S, M and L; session
        /// 20 and group 201 sit under the deleted activity.
        /// </summary>
        private const string Seed = @"
insert into Activity (ActivityID, ActivityName, IsDelete) values (1, '親子活動', 0), (2, '舊活動', 1);
insert into Session (SessionID, ActivityID, SessionName, Fields) values
  (10, 1, '台北場', '<Field><Size DataType=""singleselect""><Option value=""S"">小</Option><Option value=""M"">中</Option><Option value=""L"">大</Option></Size></Field>'),
  (11, 1, '台中場', null), (20, 2, '舊場次', null);
insert into SessionGroup (GroupID, SessionID, GroupName, [Limit], Fields) values
  (103, 10, '上午班', 30, null), (104, 10, '下午班', 30, '<Field><Size DataType=""singleselect""><Option value=""X"">特大</Option></Size></Field>'),
  (105, 11, '晚上班', null, null), (201, 20, '舊班', null, null);
";

        private static Register Reg(int groupid, string email, string mobile, string size, int memberid, string created)
        {
            // Builds the Fields a saved form holds: Name is the e-mail's part before @, then
            // EMail, Mobile and a single chosen Size option.
            return new Register
            {
                GroupID = groupid, MemberID = memberid, CreateDate = DateTime.Parse(created), IP = "127.0.0.1",
                Fields = "<Field><Name DataType=\"string\">" + email.Split('@')[0] + "</Name><EMail DataType=\"email\">" + email + "</EMail><Mobile DataType=\"mobile\">" + mobile
                    + "</Mobile><Size DataType=\"singleselect\"><Option value=\"" + size + "\">" + size + "</Option></Size></Field>"
            };
        }

        /// <summary>
        /// 103: two registrations on 8/1, one on 8/2 and a deleted one; 104: one; 105 (another session): one
        /// </summary>
        private static RegService SeedRegistrations()
        {
            TestDatabase.Create(Seed);
            var service = new RegService();
            service.AddRegister(Reg(103, "amy@example.com", "0911111111", "L", 71, "2018-08-01 09:00"));
            service.AddRegister(Reg(103, "ben@example.com", "0922222222", "L", 72, "2018-08-01 10:00"));
            service.AddRegister(Reg(104, "cat@example.com", "0933333333", "X", 73, "2018-08-01 11:00"));
            service.AddRegister(Reg(103, "dan@example.com", "0944444444", "S", 74, "2018-08-02 09:00"));
            service.AddRegister(Reg(105, "eve@example.com", "0955555555", "S", 75, "2018-08-02 10:00"));
            // Saved with IsDelete already true; none of the asserts below see it.
            var deleted = Reg(103, "del@example.com", "0966666666", "M", 76, "2018-08-03 09:00");
            deleted.IsDelete = true;
            service.AddRegister(deleted);
            return service;
        }

        [Fact]
        public void ActivityService_LeavesOutDeletedAndCountsRegistrations()
        {
            SeedRegistrations();
            var service = new ActivityService();

            var list = service.GetActivityList();
            // Activity 2 is deleted, so only 1 comes back, with both its sessions.
            Assert.Equal(new[] { 1 }, list.Select(o => o.ActivityID));
            Assert.Equal(new[] { 10, 11 }, list[0].Sessions.Select(o => o.SessionID).OrderBy(o => o));

            var activity = service.GetActivity(1);
            var groups = activity.Sessions.SelectMany(o => o.SessionGroups).OrderBy(o => o.GroupID).ToList();
            Assert.Equal(new[] { 103, 104, 105 }, groups.Select(o => o.GroupID));
            // CurrentRegister counts live entries: amy, ben and dan in 103, cat in 104, eve in
            // 105.
            Assert.Equal(new int?[] { 3, 1, 1 }, groups.Select(o => o.CurrentRegister));
            Assert.Null(service.GetActivity(2));
        }

        [Fact]
        public void Sessions_BringTheirGroupsAndCounts()
        {
            var regservice = SeedRegistrations();
            var service = new SessionService();

            var sessions = service.GetSessionList(1).OrderBy(o => o.SessionID).ToList();
            Assert.Equal(new[] { 10, 11 }, sessions.Select(o => o.SessionID));
            Assert.Equal(new int?[] { 3, 1 }, sessions[0].SessionGroups.OrderBy(o => o.GroupID).Select(o => o.CurrentRegister));
            Assert.Equal(new int?[] { 3, 1 }, service.GetSession(10).SessionGroups.OrderBy(o => o.GroupID).Select(o => o.CurrentRegister));
            Assert.Equal("台北場", service.GetSessionGroup(104).Session.SessionName);

            // RegService's session 10 holds groups 103 and 104; 105 belongs to session 11.
            Assert.Equal(2, regservice.GetSession(10).SessionGroups.Count);
            var group = regservice.GetSessionGroup(103);
            Assert.Equal("親子活動", group.Session.Activity.ActivityName);
            Assert.Equal(3, group.CurrentRegister);
            Assert.Null(service.GetSession(99));
            Assert.Null(regservice.GetSessionGroup(999));
        }

        [Fact]
        public void AddRegister_NumbersEachGroupAndGetRegisterBringsItsActivity()
        {
            var service = SeedRegistrations();

            var list = service.GetRegisterList(103);
            // Latest first: dan, added last, is 103-00003; 104's only entry is 104-00001 though it
            // was added third overall, so each group numbers on its own.
            Assert.Equal(new[] { "103-00003", "103-00002", "103-00001" }, list.Select(o => o.RegNO));
            Assert.Equal("104-00001", service.GetRegisterList(104).Single().RegNO);

            var register = service.GetRegister(list[0].RegID);
            Assert.Equal("親子活動", register.SessionGroup.Session.Activity.ActivityName);
            // EMail and Mobile come from the stored Fields through Register's getters.
            Assert.Equal("dan@example.com", register.EMail);
            Assert.Equal("0944444444", register.Mobile);
        }

        [Fact]
        public void UpdateRegisterField_KeepsTheOldFieldsInRegisterLog()
        {
            var service = SeedRegistrations();
            var register = service.GetRegisterForUpdate(service.GetRegisterList(104).Single().RegID);
            string oldfields = register.Fields;

            register.Fields = oldfields.Replace("cat@example.com", "cathy@example.com");
            service.UpdateRegisterField(register);

            Assert.Equal("cathy@example.com", service.GetRegister(register.RegID).EMail);
            // The log row keeps the Fields from before the update, under the same RegID and RegNO.
            Assert.Equal(oldfields, TestDatabase.Scalar("select Fields from RegisterLog where RegID = " + register.RegID + " and RegNO = '104-00001'"));

            register.IsDelete = true;
            service.UpdateRegister(register);
            // Once IsDelete is saved, the group's list is empty.
            Assert.Empty(service.GetRegisterList(104));
        }

        [Fact]
        public void GetRegisterList_PagesNewestFirstAndSearches()
        {
            var service = SeedRegistrations();

            // Arguments after the group are page size, 1-based page and search: of dan, ben, amy,
            // size 1 page 2 is ben and size 2 page 2 is amy; null and empty search filter nothing.
            Assert.Equal(new[] { "103-00002" }, service.GetRegisterList(103, 1, 2, null).Select(o => o.RegNO));
            Assert.Equal(new[] { "103-00001" }, service.GetRegisterList(103, 2, 2, "").Select(o => o.RegNO));
            // Search ignores case, so BEN@ finds ben, and 74 finds dan by MemberID, a number
            // absent from dan's Fields.
            Assert.Equal(new[] { "103-00002" }, service.GetRegisterList(103, 10, 1, "BEN@").Select(o => o.RegNO));
            Assert.Equal(new[] { "103-00003" }, service.GetRegisterList(103, 10, 1, "74").Select(o => o.RegNO));
            Assert.Equal(3, service.GetRegisterCount(103, null));
            // Counting searches the same way; value="L" hits the raw XML of amy and ben.
            Assert.Equal(2, service.GetRegisterCount(103, "value=\"L\""));
            Assert.Equal(0, service.GetRegisterCount(103, "del@"));
        }

        [Fact]
        public void DuplicateChecks_LookInTheGroupOrTheSessionAndSkipDeleted()
        {
            var service = SeedRegistrations();

            // Matches are on the whole value, so a prefix, empty text or null is no hit; group
            // checks stay in their group and skip deleted entries.
            Assert.True(service.IsSessionGroupEMailExist("ben@example.com", 103));
            Assert.False(service.IsSessionGroupEMailExist("ben@example", 103));
            Assert.False(service.IsSessionGroupEMailExist("", 103));
            Assert.False(service.IsSessionGroupMobileExist(null, 103));
            Assert.False(service.IsSessionGroupEMailExist("cat@example.com", 103));
            Assert.False(service.IsSessionGroupEMailExist("del@example.com", 103));
            Assert.True(service.IsSessionGroupMobileExist("0922222222", 103));
            Assert.False(service.IsSessionGroupMobileExist("0955555555", 103));

            // Session checks span the session's groups: cat is in 104 yet found for session 10,
            // and eve, in session 11, is not.
            Assert.True(service.IsSessionEMailExist("cat@example.com", 10));
            Assert.False(service.IsSessionEMailExist("eve@example.com", 10));
            Assert.False(service.IsSessionEMailExist("del@example.com", 10));
            Assert.True(service.IsSessionMobileExist("0955555555", 11));
            // Only the named field is compared: eve's mobile is not her Name.
            Assert.False(service.IsSessionFieldDataExist("Name", "0955555555", 11));
            Assert.False(service.IsSessionMobileExist("55555555", 11));
            // Looked up by session and MemberID: 73 is in 104, 75 in session 11, 76 deleted.
            Assert.True(service.IsMemberExist(10, 73));
            Assert.False(service.IsMemberExist(10, 75));
            Assert.False(service.IsMemberExist(10, 76));
        }

        [Fact]
        public void Reports_CountADayAndEachOption()
        {
            var service = SeedRegistrations();

            var days = service.GetRegisterDataReportList(103);
            // Counts per calendar day of CreateDate in 103: two on the first day, one on the
            // second, and none for the deleted entry's day.
            Assert.Equal(new[] { new DateTime(2018, 8, 1), new DateTime(2018, 8, 2) }, days.Select(o => o.Date));
            Assert.Equal(new[] { 2, 1 }, days.Select(o => o.Count));

            var options = service.GetFieldStatistics(103, "Size");
            // Options come out as L, M, S, and M is listed at 0 though nobody chose it; 104 counts
            // only its own option X.
            Assert.Equal(new[] { "L", "M", "S" }, options.Select(o => o.Value));
            Assert.Equal(new[] { "大", "中", "小" }, options.Select(o => o.Name));
            Assert.Equal(new[] { 2, 0, 1 }, options.Select(o => o.Count));
            Assert.Equal(new[] { "X:特大:1" }, service.GetFieldStatistics(104, "Size").Select(o => o.Value + ":" + o.Name + ":" + o.Count));
        }

        [Fact]
        public void FieldValues_AreReadAndUpdatedByRegNO()
        {
            var service = SeedRegistrations();

            Assert.Equal("ben", service.GetFieldValue("103-00002", "Name"));
            service.UpdateFieldValue("103-00002", "Name", "王小明");
            Assert.Equal("王小明", service.GetFieldValue("103-00002", "Name"));
            Assert.Equal("ben@example.com", service.GetFieldValue("103-00002", "EMail"));
            // Fields are read and written by RegNO; UpdateFieldValue leaves the other fields as
            // they were, and an unknown RegNO throws a plain Exception.
            Assert.Equal("無指定資料", Assert.Throws<Exception>(() => service.GetFieldValue("999-00001", "Name")).Message);
        }

        [Fact]
        public void Members_AreReadFromTheMembershipTables()
        {
            TestDatabase.Create("", @"
insert into HS_MemberProfile (MemberID, UserName, NickName, PrimaryEmail, MobilePhone, HomePhone, Address, CreatedDate) values
  (1, '王小明', 'ming', 'ming@example.com', '0912345678', '02-12345678', '台北市', '2017-01-02 03:04:05'), (2, '李小華', 'hua', null, null, null, null, null), (3, '張三', null, null, null, null, null, null);
insert into hs_childprofile (ChildID, MemberID, Name, Gender, Birthdate, DueDate, IsDelete) values
  (1, 1, '大寶', 'M', '2015-03-04 00:00:00', null, 0), (2, 1, '二寶', 'F', null, '2018-12-01 00:00:00', 0),
  (3, 1, '舊寶', 'M', '2014-01-01 00:00:00', null, 1), (4, 2, '小寶', 'F', null, null, 0);");
            var service = new RegisterService.MemberService();

            // An empty id list gives an empty list.
            Assert.Empty(service.GetMemberList(new int[0]));
            var members = service.GetMemberList(new[] { 1, 2 }).OrderBy(o => o.MemberID).ToList();
            Assert.Equal(new[] { "王小明", "李小華" }, members.Select(o => o.UserName));
            Assert.Equal(new DateTime(2017, 1, 2, 3, 4, 5), members[0].CreatedDate);

            Assert.Empty(service.GetChildList(new int[0]));
            var children = service.GetChildList(new[] { 1, 2 }).OrderBy(o => o.ChildID).ToList();
            // Child 3 is deleted, and child 4, with neither date, is missing too; child 2 has no
            // Birthdate, yet its DueDate comes back in its place.
            Assert.Equal(new[] { "大寶", "二寶" }, children.Select(o => o.Name));
            Assert.Equal(new DateTime?[] { new DateTime(2015, 3, 4), new DateTime(2018, 12, 1) }, children.Select(o => o.Birthdate));

            var profile = new MixForActivity201888.Service.MemberService().GetMember(1);
            Assert.Equal("0912345678", profile.MobilePhone);
            Assert.Equal("台北市", profile.Address);
            // The site's own MemberService also reads phone and address, and gives null for an
            // unknown id.
            Assert.Null(new MixForActivity201888.Service.MemberService().GetMember(9));
        }
    }
}

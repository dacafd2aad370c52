/*
 * A registration group within a session, with an optional open window from RegStartDate to
 * RegEndDate, an optional Limit, and its own Fields, mail and venue values that tests show winning
 * over the Session's. CurrentRegister is not stored; the services fill it with the count of
 * undeleted registrations.
 */
using System;

namespace RegisterModel
{
    public class SessionGroup
    {
        public int GroupID { get; set; }
        public int SessionID { get; set; }
        public string GroupName { get; set; }
        public DateTime? RegStartDate { get; set; }
        public DateTime? RegEndDate { get; set; }
        public int? Limit { get; set; }
        public string Fields { get; set; }
        public bool? IsSendMail { get; set; }
        public string MailSubject { get; set; }
        public string MailContent { get; set; }
        public string Lecturer { get; set; }
        public string Place { get; set; }
        public string Time { get; set; }
        public Session Session { get; set; }

        /// <summary>
        /// 目前報名人數(不存資料庫)
        /// </summary>
        public int? CurrentRegister { get; set; }
    }
}

/*
 * A session of an activity with its form Fields XML, mail subject and content, lecturer, place and
 * time; the constructor gives SessionGroups an empty list. The tests show a group's own values
 * taking the place of these when the group sets them.
 */
using System.Collections.Generic;

namespace RegisterModel
{
    public class Session
    {
        public Session()
        {
            this.SessionGroups = new List<SessionGroup>();
        }

        public int SessionID { get; set; }
        public int ActivityID { get; set; }
        public string SessionName { get; set; }
        public string Fields { get; set; }
        public bool? IsSendMail { get; set; }
        public string MailSubject { get; set; }
        public string MailContent { get; set; }
        public string Lecturer { get; set; }
        public string Place { get; set; }
        public string Time { get; set; }
        public Activity Activity { get; set; }
        public ICollection<SessionGroup> SessionGroups { get; set; }
    }
}

/*
 * Activity row with a soft-delete flag; the constructor gives Sessions an empty list, so a new
 * Activity can take sessions at once.
 */
using System.Collections.Generic;

namespace RegisterModel
{
    public class Activity
    {
        public Activity()
        {
            this.Sessions = new List<Session>();
        }

        public int ActivityID { get; set; }
        public string ActivityName { get; set; }
        public bool IsDelete { get; set; }
        public ICollection<Session> Sessions { get; set; }
    }
}

/*
 * Reads sessions and their groups for display, filling each group's CurrentRegister with its count
 * of non-deleted registers.
 */
using RegisterModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace RegisterService
{
    public class SessionService
    {
        public List<Session> GetSessionList(int activityid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var query = context.Sessions.Where(o => o.ActivityID == activityid).Include(o => o.SessionGroups);

                // The groups are loaded first and given their counts. The later query.ToList runs
                // the query again, and because the context tracks entities it returns those same
                // group instances, so the counts remain.
                query.SelectMany(o => o.SessionGroups).ToList()
                    .ForEach(o => o.CurrentRegister = context.Registers.Where(p => p.GroupID == o.GroupID && !p.IsDelete).Count());

                return query.ToList();
            }
        }

        public Session GetSession(int sessionid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // SingleOrDefault throws if more than one session matches.
                var item = context.Sessions.Where(o => o.SessionID == sessionid).Include(o=>o.SessionGroups).SingleOrDefault();

                if (item != null)
                    item.SessionGroups.ToList()
                        .ForEach(o => o.CurrentRegister = context.Registers.Where(p => p.GroupID == o.GroupID && !p.IsDelete).Count());

                return item;
            }
        }

        public SessionGroup GetSessionGroup(int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // Unlike RegService.GetSessionGroup, this method leaves CurrentRegister unfilled.
                return context.SessionGroups.Where(o => o.GroupID == groupid).Include(o => o.Session).SingleOrDefault();
            }
        }
    }
}

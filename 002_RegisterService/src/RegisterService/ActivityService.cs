/*
 * Reads activities that are not soft-deleted, together with their sessions. For a single activity
 * it also fills each group's CurrentRegister with its live registration count.
 */
using RegisterModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using RegisterService.Mail;

namespace RegisterService
{
    public class ActivityService
    {
        public List<Activity> GetActivityList()
        {
            using (RegisterContext context = new RegisterContext())
            {
                return context.Activities.Where(o=>!o.IsDelete).Include(o => o.Sessions).ToList();
            }
        }

        public Activity GetActivity(int id)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var item = context.Activities.Where(o => !o.IsDelete && o.ActivityID == id).Include(o => o.Sessions.Select(p => p.SessionGroups)).FirstOrDefault();
                // CurrentRegister takes one count query per group and counts only registers not
                // marked deleted. A missing or deleted activity returns null with nothing filled.
                if (item != null)
                    item.Sessions.SelectMany(o => o.SessionGroups).ToList()
                        .ForEach(o => o.CurrentRegister = context.Registers.Where(p => p.GroupID == o.GroupID && !p.IsDelete).Count());
                return item;
            }
        }
    }
}

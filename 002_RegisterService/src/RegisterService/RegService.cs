/*
 * Handles registrations: reading sessions, groups and registers, duplicate checks, adding
 * registers with a per-group number, logged updates, paging, reports and per-field statistics. A
 * register's Fields column holds an XML document whose root's child elements are the form fields,
 * named by field name and holding either text or Option children. The private helpers at the end
 * parse it. Checks that need the XML load the Fields strings into memory and test them there.
 * Every method opens its own context, so returned entities are detached and carry only what was
 * included.
 */
using RegisterModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Mono.Data.Sqlite;
using RegisterService.Mail;
using System.Xml.Linq;

namespace RegisterService
{
    public class RegService
    {
        public Session GetSession(int sessionid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                return context.Sessions.Where(o => o.SessionID == sessionid).Include(o => o.SessionGroups).FirstOrDefault();
            }
        }

        public SessionGroup GetSessionGroup(int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var item = context.SessionGroups.Where(o => o.GroupID == groupid).Include(o => o.Session.Activity).FirstOrDefault();
                // Only non-deleted registers count toward CurrentRegister, and a missing group
                // returns null.
                if (item != null)
                    item.CurrentRegister = context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete).Count();
                return item;
            }
        }

        public Register GetRegisterForUpdate(int regid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                return context.Registers.Where(o => o.RegID == regid).FirstOrDefault();
            }   
        }

        public Register GetRegister(int regid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                return context.Registers.Where(o => o.RegID == regid).Include(o => o.SessionGroup.Session.Activity).FirstOrDefault();
            }   
        }

        public bool IsSessionGroupEMailExist(string email, int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // ToList runs the query before the XML test, because the parsing cannot be
                // translated to SQL. Each non-deleted register of the group is then parsed in
                // turn, and a null email is compared as an empty string.
                return context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete).Select(o => o.Fields).ToList()
                    .Any(o => IsFieldTextEquals(o, "EMail", email ?? string.Empty));
            }
        }

        public bool IsSessionGroupMobileExist(string mobile, int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                return context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete).Select(o => o.Fields).ToList()
                    .Any(o => IsFieldTextEquals(o, "Mobile", mobile ?? string.Empty));
            }
        }

        public bool IsSessionEMailExist(string email, int sessionid)
        {
            return IsSessionFieldDataExist("EMail", email, sessionid);
        }

        public bool IsSessionMobileExist(string mobile, int sessionid)
        {
            return IsSessionFieldDataExist("Mobile", mobile, sessionid);
        }

        public bool IsSessionFieldDataExist(string fieldname, string fielddata, int sessionid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // Unlike the group checks, this one spans every group of the session through each
                // register's SessionGroup.
                return context.Registers.Where(o => o.SessionGroup.SessionID == sessionid && !o.IsDelete).Select(o => o.Fields).ToList()
                    .Any(o => IsFieldTextEquals(o, fieldname, fielddata ?? string.Empty));
            }
        }

        public bool IsMemberExist(int sessionid,int memberid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                string sql = @" select count(*) from register 
                                where groupid in (select groupid from sessiongroup where sessionid = @sessionid) and isdelete = 0 and memberid = @memberid                                
                            ";
                // The parameters are SQLite ones. count(*) yields exactly one row, which Single
                // reads.
                int count = context.Database.SqlQuery<int>(sql,new SqliteParameter("@sessionid",sessionid),new SqliteParameter("@memberid",memberid)).Single();
                return count > 0;
            }
        }

        public void AddRegister(Register r)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // The first save inserts the row, and r.RegID as it stands after this save is what
                // the numbering below compares against.
                context.Entry(r).State = EntityState.Added;
                context.SaveChanges();                

                // The count includes deleted registers, and the number is one more than the
                // group's registers with a smaller RegID. For example, group 7 with two earlier
                // rows gives "007-00003".
                int no = context.Registers.Where(o => o.GroupID == r.GroupID && o.RegID < r.RegID).Count();
                r.RegNO = r.GroupID.ToString("000") + "-" + (no + 1).ToString("00000");
                // A second save stores RegNO. If it fails, the inserted row stays without a
                // number.
                context.Entry(r).State = EntityState.Modified;
                context.SaveChanges();
            }
        }

        public void UpdateRegister(Register r)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // Marking the whole entity Modified writes every mapped column, so r must carry
                // all its current values, not just the changed ones.
                context.Entry(r).State = EntityState.Modified;                
                context.SaveChanges();
            }
        }

        public void UpdateRegisterField(Register r)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // First throws if the register does not exist. The stored row, not r, is copied
                // into the log, so the log keeps the values from before this update.
                var oldreg = context.Registers.Where(o => o.RegID == r.RegID).First();
                RegisterLog log = new RegisterLog
                {
                    RegID = oldreg.RegID,
                    MemberID = oldreg.MemberID,
                    GroupID = oldreg.GroupID,
                    RegNO = oldreg.RegNO,
                    Fields = oldreg.Fields,
                    LogDate = DateTime.Now
                };

                context.Entry(log).State = EntityState.Added;
                context.SaveChanges();
            }
            // The log is saved in its own context before this call, so a failed update still
            // leaves the log row in place.
            UpdateRegister(r);
        }

        public List<Register> GetRegisterList(int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var query = context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete).OrderByDescending(o=>o.CreateDate);
                return query.ToList();
            }
        }

        public List<Register> GetRegisterList(int groupid, int pagesize, int currentpage, string search)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var query = context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete);

                if (!string.IsNullOrEmpty(search))
                {
                    // The search matches the register number, the raw Fields XML including its
                    // markup, or the member id as text.
                    query = query.Where(o => 
                        o.RegNO.Contains(search)
                        || o.Fields.Contains(search)
                        || (o.MemberID.HasValue ? o.MemberID.Value.ToString() : "").Contains(search));
                }

                // Pages are 1-based and newest first: page 3 with size 20 skips 40 rows and takes
                // 20.
                return query.OrderByDescending(o => o.CreateDate).Skip((currentpage - 1) * pagesize).Take(pagesize).ToList();
            }
        }

        public int GetRegisterCount(int groupid, string search)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // These filters must match the paged list, so that the count and the pages agree.
                var query = context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete);

                if (!string.IsNullOrEmpty(search))
                {
                    query = query.Where(o => 
                        o.RegNO.Contains(search)
                        || o.Fields.Contains(search)
                        || (o.MemberID.HasValue ? o.MemberID.Value.ToString() : "").Contains(search));
                }

                return query.Count();
            }
        }

        public List<DateReport> GetRegisterDataReportList(int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // date() is SQLite's and truncates CreateDate to the day, giving one row per day
                // in date order.
                string sql = @" select date(CreateDate) as 'date', Count(*) as 'count' 
                                from Register where groupid = @groupid and isdelete = 0
                                group by date(CreateDate) 
                                order by 1                               
                            ";

                return context.Database.SqlQuery<DateReport>(sql,new SqliteParameter("@groupid", groupid)).ToList();
            }
        }

        public List<FieldStatistics> GetFieldStatistics(int groupid, string fieldname)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // A missing group gives an empty result rather than an error.
                var group = context.SessionGroups.Where(o => o.GroupID == groupid).Include(o => o.Session).FirstOrDefault();
                if (group == null)
                    return new List<FieldStatistics>();

                // Collects the value attribute of every Option kept under the field in each
                // non-deleted register, so one register may contribute several values.
                var values = context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete).Select(o => o.Fields).ToList()
                    .SelectMany(o => FieldOptions(o, fieldname)).Select(o => (string)o.Attribute("value")).ToList();

                // Options are defined by the group's own Fields, or by the session's when the
                // group has none. Each defined option is counted against the collected values:
                // options "1" and "2" with values "1","1","2" give counts 2 and 1. Undefined
                // values are not reported, and sorting is by the value string, so "10" comes
                // before "2".
                return FieldOptions(group.Fields ?? group.Session.Fields, fieldname)
                    .Select(o => new FieldStatistics { Value = (string)o.Attribute("value"), Name = o.Value, Count = values.Count(p => p == (string)o.Attribute("value")) })
                    .OrderBy(o => o.Value).ToList();
            }
        }


        public string GetFieldValue(string regno, string fieldname)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // When several registers share a number, the first one loaded is used. A missing
                // field yields null through the XElement-to-string conversion.
                var list = context.Registers.Where(o => o.RegNO == regno).Select(o => o.Fields).ToList()
                    .Select(o => (string)FieldElement(o, fieldname)).ToList();
                if (list.Count == 0)
                    throw new Exception("無指定資料");

                return list.First();
            }
        }

        public void UpdateFieldValue(string regno, string fieldname, string value)
        {
            using (RegisterContext context = new RegisterContext())
            {
                // Every register carrying that number is updated, not just one.
                foreach (var item in context.Registers.Where(o => o.RegNO == regno).ToList())
                {
                    XElement field = FieldElement(item.Fields, fieldname);
                    if (field != null)
                    {
                        // Setting Value replaces all child nodes, Option elements included, with a
                        // single text node.
                        field.Value = value ?? string.Empty;
                        // field.Parent is the parsed root, so the whole modified document is
                        // serialized back into Fields.
                        item.Fields = field.Parent.ToString();
                    }
                }
                // Registers without the field are left unchanged, and with no match the save
                // writes nothing.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Fields 裡名為 fieldname 的第一個欄位
        /// </summary>
        private static XElement FieldElement(string fields, string fieldname)
        {
            // Only direct children of the root are searched, and XElement.Parse throws on
            // malformed XML.
            return XElement.Parse(fields).Elements().FirstOrDefault(o => o.Name.LocalName == fieldname);
        }

        private static bool IsFieldTextEquals(string fields, string fieldname, string value)
        {
            XElement field = FieldElement(fields, fieldname);
            // Only direct text nodes are compared. An element holding only Option children, or
            // nothing, never matches, even for an empty value.
            return field != null && field.Nodes().OfType<XText>().Any(o => o.Value == value);
        }

        private static IEnumerable<XElement> FieldOptions(string fields, string fieldname)
        {
            XElement field = FieldElement(fields, fieldname);
            // A missing field gives an empty sequence, which lets callers SelectMany over it.
            return field == null ? Enumerable.Empty<XElement>() : field.Elements("Option");
        }
    }
}

using RegisterModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.SqlClient;
using RegisterService.Mail;

namespace RegisterService
{
    public class RegService
    {
        public Session GetSession(int sessionid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var item = context.Sessions.Where(o => o.SessionID == sessionid).Include(o => o.SessionGroups).FirstOrDefault();
                return item;
            }
        }

        public SessionGroup GetSessionGroup(int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var item = context.SessionGroups.Where(o => o.GroupID == groupid).Include(o => o.Session.Activity).FirstOrDefault();
                item.CurrentRegister = context.Registers.Where(o => o.GroupID == groupid && !o.IsDelete).Count();
                return item;
            }
        }

        public Register GetRegisterForUpdate(int regid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var item = context.Registers.Where(o => o.RegID == regid).FirstOrDefault();
                return item;
            }   
        }

        public Register GetRegister(int regid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                var item = context.Registers.Where(o => o.RegID == regid).Include(o => o.SessionGroup.Session.Activity).FirstOrDefault();
                return item;
            }   
        }

        public bool IsSessionGroupEMailExist(string email, int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                string sql = @"  select count(*) from register 
                                where groupid = @groupid and isdelete = 0
                                and cast(Fields as xml).exist('/Field/EMail/text()[contains(.,sql:variable(""@email""))]') = 1 
                            ";
                int count = context.Database.SqlQuery<int>(sql, new SqlParameter("@groupid",groupid), new SqlParameter("@email", email ?? string.Empty)).Single();
                return count > 0;
            }
        }

        public bool IsSessionGroupMobileExist(string mobile, int groupid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                string sql = @" select count(*) from register 
                                where groupid = @groupid and isdelete = 0
                                and cast(Fields as xml).exist('/Field/Mobile/text()[contains(.,sql:variable(""@mobile""))]') = 1 
                            ";
                int count = context.Database.SqlQuery<int>(sql, new SqlParameter("@groupid",groupid), new SqlParameter("@mobile", mobile ?? string.Empty)).Single();
                return count > 0;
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
                string sql = @" select count(*) from register 
                                where groupid in (select groupid from sessiongroup where sessionid = @sessionid) and isdelete = 0
                                and cast(Fields as xml).exist('/Field/*[local-name()=sql:variable(""@fieldname"")]/text()[contains(.,sql:variable(""@fielddata""))]') = 1 
                            ";
                int count = context.Database.SqlQuery<int>(sql, new SqlParameter("@sessionid", sessionid), new SqlParameter("@fieldname", fieldname ?? string.Empty), new SqlParameter("@fielddata", fielddata ?? string.Empty)).Single();
                return count > 0;
            }
        }

        public bool IsMemberExist(int sessionid,int memberid)
        {
            using (RegisterContext context = new RegisterContext())
            {
                string sql = @" select count(*) from register 
                                where groupid in (select groupid from sessiongroup where sessionid = @sessionid) and isdelete = 0 and memberid = @memberid                                
                            ";
                int count = context.Database.SqlQuery<int>(sql,new SqlParameter("@sessionid",sessionid),new SqlParameter("@memberid",memberid)).Single();
                return count > 0;
            }
        }

        public void AddRegister(Register r)
        {
            using (RegisterContext context = new RegisterContext())
            {
                context.Entry(r).State = System.Data.Entity.EntityState.Added;
                context.SaveChanges();                

                int no = context.Registers.Where(o => o.GroupID == r.GroupID && o.RegID < r.RegID).Count();
                r.RegNO = r.GroupID.ToString("000") + "-" + (no + 1).ToString("00000");
                context.Entry(r).State = System.Data.Entity.EntityState.Modified;
                context.SaveChanges();
            }
        }

        public void UpdateRegister(Register r)
        {
            using (RegisterContext context = new RegisterContext())
            {
                context.Entry(r).State = System.Data.Entity.EntityState.Modified;                
                context.SaveChanges();
            }
        }

        public void UpdateRegisterField(Register r)
        {
            using (RegisterContext context = new RegisterContext())
            {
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

                context.Entry(log).State = System.Data.Entity.EntityState.Added;
                context.SaveChanges();
            }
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
                    query = query.Where(o => 
                        o.RegNO.Contains(search)
                        || o.Fields.Contains(search)
                        || (o.MemberID.HasValue ? o.MemberID.Value.ToString() : "").Contains(search));
                }

                return query.OrderByDescending(o => o.CreateDate).Skip((currentpage - 1) * pagesize).Take(pagesize).ToList();
            }
        }

        public int GetRegisterCount(int groupid, string search)
        {
            using (RegisterContext context = new RegisterContext())
            {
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
                string sql = @" select cast(convert(char(10),CreateDate,111) as date) as 'date', Count(*) as 'count' 
                                from Register where groupid = @groupid and isdelete = 0
                                group by convert(char(10),CreateDate,111) 
                                order by 1                               
                            ";

                return context.Database.SqlQuery<DateReport>(sql,new SqlParameter("@groupid", groupid)).ToList();
            }
        }

        public List<FieldStatistics> GetFieldStatistics(int groupid, string fieldname)
        {
            using (RegisterContext context = new RegisterContext())
            {
                string sql = @" select a.*, isnull(b.count,0) as 'count' from (
                                    select m.c.value('@value', 'nvarchar(max)') as value,
		                                 m.c.value('.', 'nvarchar(max)') as name
                                    from (
	                                   select cast(isnull(sg.Fields,s.Fields)as xml) as fields from SessionGroup sg
	                                   join session s on sg.SessionID = s.SessionID
	                                   where sg.groupid = @groupid
                                    ) s outer apply s.fields.nodes('Field/*[local-name()=sql:variable(""@fieldname"")]/Option') as m(c)
                                ) a left join (
                                    select value,count(*) as 'count' from (
	                                   select m.c.value('@value', 'nvarchar(max)') as value	   
	                                    from (
		                                  select cast(fields as XML) as fields
		                                  from Register where groupid = @groupid and isdelete = 0
	                                   ) s outer apply s.fields.nodes('Field/*[local-name()=sql:variable(""@fieldname"")]/Option') as m(c)
                                    ) a group by value
                                ) b on a.value = b.value
                                order by 1                        
                            ";                            
                return context.Database.SqlQuery<FieldStatistics>(sql, new SqlParameter("@groupid", groupid), new SqlParameter("@fieldname", fieldname ?? string.Empty)).ToList();
            }
        }


        public string GetFieldValue(string regno, string fieldname)
        {
            using (RegisterContext context = new RegisterContext())
            {
                string sql = @" select 
                                cast(Fields as XML).value('(/Field/*[local-name()=sql:variable(""@fieldname"")])[1]','nvarchar(max)') as 'value'
                                from Register where regno = @regno                         
                            ";
                var list = context.Database.SqlQuery<string>(sql, new SqlParameter("@regno", regno), new SqlParameter("@fieldname", fieldname ?? string.Empty)).ToList();
                if (list.Count == 0)
                    throw new Exception("無指定資料");

                return list.First();
            }
        }

        public void UpdateFieldValue(string regno, string fieldname, string value)
        {
            using (RegisterContext context = new RegisterContext())
            {
                string sql = @" declare @value nvarchar(max)
                                DECLARE @fields NVARCHAR(max);
                                DECLARE @xml XML;

                                select @fields = fields from Register where regno = @regno                                

                                SET @xml = CAST(@fields AS XML);

                                set @value = @xml.value('(/Field/*[local-name()=sql:variable(""@fieldname"")])[1]','nvarchar(max)')

                                if len(@value) > 0 
                                begin 
                                    set @xml.modify('replace value of (/Field/*[local-name()=sql:variable(""@fieldname"")]/text())[1] with sql:variable(""@newvalue"")')
                                end 
                                else 
                                begin
                                    set @xml.modify('insert text{sql:variable(""@newvalue"")} into (/Field/*[local-name()=sql:variable(""@fieldname"")])[1]')
                                end                                                             

                                update Register  
                                SET 
                                   fields = cast(@xml as nvarchar(max))
                                where regno = @regno ";
                context.Database.ExecuteSqlCommand(sql, new SqlParameter("@regno", regno), new SqlParameter("@fieldname", fieldname ?? string.Empty), new SqlParameter("@newvalue", value ?? string.Empty));
            }
        }

    }
}

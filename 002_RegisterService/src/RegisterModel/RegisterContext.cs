/*
 * Entity Framework context over the register tables: it maps five entity sets through their
 * configuration classes and connects through either the default connection string or a named one.
 * Each service opens one context per call and disposes it. SaveChanges is overridden so that
 * validation failures come back with readable messages.
 */
using RegisterModel;
using RegisterModel.Mapping;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;

namespace RegisterService
{
    public class RegisterContext : DbContext
    {
        static RegisterContext()
        {
            // Passing null turns off database initialization, so Entity Framework never creates or
            // alters the schema, and the tables must already exist.
            Database.SetInitializer<RegisterContext>(null);
        }

        public RegisterContext()
            : base("Name=RegisterContext")
        {
        }

        /// <summary>
        /// The name is looked up as a connection string in configuration, so a caller can point
        /// this same model at another database, as MemberService does.
        /// </summary>
        public RegisterContext(string contextname)
            : base("Name=" + contextname)
        {
        }

        public DbSet<Activity> Activities { get; set; }
        public DbSet<Register> Registers { get; set; }
        public DbSet<RegisterLog> RegisterLogs { get; set; }
        public DbSet<Session> Sessions { get; set; }
        public DbSet<SessionGroup> SessionGroups { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Configurations.Add(new ActivityMap());
            modelBuilder.Configurations.Add(new RegisterMap());
            modelBuilder.Configurations.Add(new RegisterLogMap());
            modelBuilder.Configurations.Add(new SessionMap());
            modelBuilder.Configurations.Add(new SessionGroupMap());
        }

        public override int SaveChanges()
        {
            try
            {
                return base.SaveChanges();
            }
            catch (DbEntityValidationException e)
            {
                var errorList = new List<string>();

                foreach (var eve in e.EntityValidationErrors)
                {
                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorList.Add(string.Format("Class: {0}, Property: {1}, Error: {2}", eve.Entry.Entity.GetType().FullName, ve.PropertyName, ve.ErrorMessage));
                    }
                }
                // Every error is flattened into one message joined by semicolons, for example
                // "Class: X, Property: Email, Error: ...". The original error collection is passed
                // on, but the caught exception is not set as the inner exception.
                throw new DbEntityValidationException(string.Join(";", errorList.ToArray()), e.EntityValidationErrors);
            }
        }
    }
}

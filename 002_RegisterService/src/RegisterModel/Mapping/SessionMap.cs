/*
 * Maps Session to its table keyed on SessionID and ties each session to a required Activity whose
 * Sessions collection lists it.
 */
using System.Data.Entity.ModelConfiguration;

namespace RegisterModel.Mapping
{
    public class SessionMap : EntityTypeConfiguration<Session>
    {
        public SessionMap()
        {
            this.HasKey(t => t.SessionID);
            this.ToTable("Session");
            this.HasRequired(t => t.Activity)
                .WithMany(t => t.Sessions)
                .HasForeignKey(d => d.ActivityID);
        }
    }
}

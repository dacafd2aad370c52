/*
 * Maps SessionGroup to its table keyed on GroupID, leaves the CurrentRegister count unstored, and
 * ties each group to a required Session that lists it in SessionGroups.
 */
using System.Data.Entity.ModelConfiguration;

namespace RegisterModel.Mapping
{
    public class SessionGroupMap : EntityTypeConfiguration<SessionGroup>
    {
        public SessionGroupMap()
        {
            this.HasKey(t => t.GroupID);
            this.Ignore(t => t.CurrentRegister);
            this.ToTable("SessionGroup");
            this.HasRequired(t => t.Session)
                .WithMany(t => t.SessionGroups)
                .HasForeignKey(d => d.SessionID);
        }
    }
}

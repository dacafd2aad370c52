/*
 * Maps Register to its table keyed on RegID, keeps the computed EMail and Mobile out of it, and
 * requires a SessionGroup through GroupID.
 */
using System.Data.Entity.ModelConfiguration;

namespace RegisterModel.Mapping
{
    public class RegisterMap : EntityTypeConfiguration<Register>
    {
        public RegisterMap()
        {
            this.HasKey(t => t.RegID);
            this.Ignore(t => t.EMail);
            this.Ignore(t => t.Mobile);
            this.ToTable("Register");
            this.HasRequired(t => t.SessionGroup)
                .WithMany()
                .HasForeignKey(d => d.GroupID);
        }
    }
}

/*
 * Entity Framework mapping that keys RegisterLog on LogID and stores it in table RegisterLog.
 */
using System.Data.Entity.ModelConfiguration;

namespace RegisterModel.Mapping
{
    public class RegisterLogMap : EntityTypeConfiguration<RegisterLog>
    {
        public RegisterLogMap()
        {
            this.HasKey(t => t.LogID);
            this.ToTable("RegisterLog");
        }
    }
}

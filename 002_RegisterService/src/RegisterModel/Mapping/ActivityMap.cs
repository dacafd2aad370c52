/*
 * Entity Framework mapping that keys Activity on ActivityID and stores it in table Activity.
 */
using System.Data.Entity.ModelConfiguration;

namespace RegisterModel.Mapping
{
    public class ActivityMap : EntityTypeConfiguration<Activity>
    {
        public ActivityMap()
        {
            this.HasKey(t => t.ActivityID);
            this.ToTable("Activity");
        }
    }
}

/*
 * Maps the real-time event log entity, with empty-string defaults plus NOCASE collation on text
 * columns and zero defaults on numeric ones. It links each event row to a job info row and to an
 * event description.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Data.Configurations
{
    internal class SuRealTimeEventLogsConfiguration : IEntityTypeConfiguration<SuRealTimeEventLogMo>
    {    


        public void Configure(EntityTypeBuilder<SuRealTimeEventLogMo> builder)
        {
            
            //Set some default values
            builder.Property(b => b.JobID).HasDefaultValue("").UseCollation("NOCASE");
            builder.Property(b => b.MachineID).HasDefaultValue("").UseCollation("NOCASE");
            builder.Property(b => b.MethodName).HasDefaultValue("").UseCollation("NOCASE");

            builder.Property(b => b.OutputNum).HasDefaultValue(0); //OutputNum
            builder.Property(b => b.SegmentNum).HasDefaultValue(0); //SegmentNum
            builder.Property(b => b.MethodNum).HasDefaultValue(0); //MethodNum
            builder.Property(b => b.EventID).HasDefaultValue(0);   //EventID
            builder.Property(b => b.SegmentCount).HasDefaultValue(0); // SegmentCount
            builder.Property(b => b.MachineErrorDescription).HasDefaultValue("").UseCollation("NOCASE");

            // Each event points to at most one job info row through JobKey, and the job's
            // EventDetails collection is the inverse side. The constraint gets a fixed name
            // instead of a generated one.
            builder.HasOne(b => b.JobInfo)
                .WithMany(a => a.EventDetails)
                .HasForeignKey(b => b.JobKey)
                .HasConstraintName("FK_EventDetail_JobInfo");

            // This reference has no inverse navigation, so conventions choose its foreign key.
            builder.HasOne(a => a.EventDesc);

        }
    }
}

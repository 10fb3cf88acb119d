/*
 * Maps the job info log entity to its table when applied to the model builder. Each text column
 * gets an empty-string database default and NOCASE collation, and each numeric column gets a zero
 * default. It also declares a single reference to a job description row. Because EF Core inserts a
 * database default when a property holds its CLR default, a null string is stored as "".
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Data.Configurations
{
    internal class SuJobInfoLogsConfiguration : IEntityTypeConfiguration<SuJobInfoLogsMo>
    {


        public void Configure(EntityTypeBuilder<SuJobInfoLogsMo> builder)
        {
            // NOCASE makes equality, ordering and index lookups on this column ignore letter case.
            builder.Property(b => b.JobName).HasDefaultValue("").UseCollation("NOCASE");


            builder.Property(b => b.CopiesPerJob).HasDefaultValue(0);

            builder.Property(b => b.MaterialName).HasDefaultValue("").UseCollation("NOCASE");


            builder.Property(b => b.MaterialThickness).HasDefaultValue(0);

            builder.Property(b => b.NumberOfJobs).HasDefaultValue(0);

            builder.Property(b => b.Unit).HasDefaultValue("").UseCollation("NOCASE");

            builder.Property(b => b.HorizontalCopySize).HasDefaultValue(0);


            builder.Property(b => b.HorizontalJobSize).HasDefaultValue(0);


            builder.Property(b => b.VerticalCopySize).HasDefaultValue(0);



            builder.Property(b => b.VerticalJobSize).HasDefaultValue(0);


            builder.Property(b => b.AppName).HasDefaultValue("").UseCollation("NOCASE"); 


            builder.Property(b => b.AppVersion).HasDefaultValue("").UseCollation("NOCASE"); 


            builder.Property(b => b.MachineFirmwareID).HasDefaultValue("").UseCollation("NOCASE");


            builder.Property(b => b.MachineModel).HasDefaultValue("").UseCollation("NOCASE");

            builder.Property(b => b.MachineRomRevision).HasDefaultValue("").UseCollation("NOCASE");

            builder.Property(b => b.MachineID).HasDefaultValue("").UseCollation("NOCASE");

            builder.Property(b => b.JobStatus).HasDefaultValue(0);

            builder.Property(b => b.TotalOutputJobCompleted).HasDefaultValue(0);



            // No inverse navigation or key is named here, so EF Core conventions pick the foreign
            // key for the job description.
            builder.HasOne(a => a.JobDesc);


        }
    }
}

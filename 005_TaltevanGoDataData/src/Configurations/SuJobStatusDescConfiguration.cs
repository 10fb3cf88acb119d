/*
 * Sets up the Entity Framework Core mapping for job status descriptions. The description column
 * defaults to an empty string and uses SQLite's NOCASE collation, so ASCII letters compare without
 * regard to case. Five status rows are seeded.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Data.Configurations
{
    internal class SuJobStatusDescConfiguration : IEntityTypeConfiguration<SuJobStatusDescMo>
    {


        public void Configure(EntityTypeBuilder<SuJobStatusDescMo> builder)
        {
            builder.Property(b => b.JobStatusDescription).HasDefaultValue("").UseCollation("NOCASE");


            // Seeded rows are written with the schema, for example by EnsureCreated. The codes
            // skip 2002, so a log whose JobStatus is 2002 has no description row and drops out of
            // any inner join against this table.
            builder.HasData(
                new SuJobStatusDescMo
                {
                    JobStatus = 2000,
                    JobStatusDescription = "Job imported"
                },
                new SuJobStatusDescMo
                {
                    JobStatus = 2001,
                    JobStatusDescription = "Job started"
                },
                new SuJobStatusDescMo
                {
                    JobStatus = 2003,
                    JobStatusDescription = "Job cancelled"
                },
                new SuJobStatusDescMo
                {
                    JobStatus = 2004,
                    JobStatusDescription = "Job paused"
                },
                new SuJobStatusDescMo
                {
                    JobStatus = 2005,
                    JobStatusDescription = "Job finished"
                });

        }


    }
}

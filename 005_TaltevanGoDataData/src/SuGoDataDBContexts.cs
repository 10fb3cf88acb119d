/*
 * Entity Framework context over API keys, configuration, event descriptions, job logs, job status
 * descriptions and real-time event logs. Its model comes from configuration classes in its own
 * assembly, and SaveChangesAsync passes the change tracker to an injected update service before
 * writing.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data.EntityUpdates;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Data
{
    public class SuGoDataDBContexts : DbContext, ISuGoDataDBContext
    {
        public DbSet<SuApiKeyMo> ApiKeys { get; set; }
        public DbSet<SuConfigurationMo> Configuration { get; set; }
        public DbSet<SuEventDescriptionsMo> EventDescription { get; set; }
        public DbSet<SuJobInfoLogsMo> JobInfoLogs { get; set; }
        public DbSet<SuJobStatusDescMo> JobStatusDescs { get; set; }
        public DbSet<SuRealTimeEventLogMo> RealTimeEventLogs { get; set; }
        private readonly ISuEntityUpdateService _entityUpdateService;

        /// <summary>
        /// Left empty, so provider and connection settings come only from the options passed to the
        /// constructor.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {

        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.UseCollation("Binary");
            // Registers every entity configuration class in this assembly, so a new mapping class
            // is picked up without editing this method.
            modelBuilder
    .ApplyConfigurationsFromAssembly(typeof(SuGoDataDBContexts).Assembly);

        }

        public SuGoDataDBContexts(DbContextOptions<SuGoDataDBContexts> options,
            ISuEntityUpdateService entityUpdateService) : base(options)
        {
            _entityUpdateService = entityUpdateService;
        }
        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
        {
            // Runs before the base save, so changes the service makes to tracked entities are
            // written in the same call.
            await _entityUpdateService.UpdateEntitiesAsync(ChangeTracker);
            return await base.SaveChangesAsync(cancellationToken);
        }
    }
}

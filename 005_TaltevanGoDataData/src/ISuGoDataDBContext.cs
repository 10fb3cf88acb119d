/*
 * Exposes the context's six entity sets through an interface. Callers can then query and change
 * job logs, event logs, configuration, descriptions and API keys without depending on the concrete
 * context.
 */
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Entities.Model;

namespace Taltevan.GoData.Data
{
    public interface ISuGoDataDBContext
    {
        public DbSet<SuJobInfoLogsMo> JobInfoLogs { get; set; }
        public DbSet<SuRealTimeEventLogMo> RealTimeEventLogs { get; set; }
        public DbSet<SuConfigurationMo> Configuration { get; set; }
        public DbSet<SuJobStatusDescMo> JobStatusDescs { get; set; }
        public DbSet<SuEventDescriptionsMo> EventDescription { get; set; }
        public DbSet<SuApiKeyMo> ApiKeys { get; set; }
    }
}

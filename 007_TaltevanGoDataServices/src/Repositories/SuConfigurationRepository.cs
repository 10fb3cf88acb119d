/*
 * Reads configuration rows as pages and copies new settings onto the stored configuration row.
 * GetAll hands the Configuration set to the base class paging helper. UpdateConfigurationSettings
 * loads the row with ConfigKey 1, overwrites its settings and marks it modified on the shared
 * context. The database write is left to a later SaveChanges call on that same context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.RepositoriesInterface;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Taltevan.GoData.Services.Repositories
{
    public class SuConfigurationRepository : SuBaseRepository<SuConfigurationMo>, ISuConfigurationRepository
    {
        public SuConfigurationRepository(SuGoDataDBContexts context, ISuLoggerManager logger, IMapper mapper)
            : base(context, logger, mapper)
        {

        }
        /// <summary>
        /// No order or filter is passed, so the first ExecutePagingResultAsync overload is picked,
        /// and page contents follow whatever row order the database returns. Any failure is logged
        /// and yields null instead of a page, so callers must check for null.
        /// </summary>
        public async override Task<SuPageResults<SuConfigurationMo>> GetAll(int pageNumber, int pageSize)
        {
            try
            {
                var query = _applicationDBContext.Configuration;
                return await ExecutePagingResultAsync(query, pageNumber, pageSize);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get config: {ex.Message}");
                return null;
            }
        }
        // Method to update a configuration
        public async Task<bool> UpdateConfigurationSettings(SuConfigurationMo configurationUpdate)
        {
            // This ends up true only when the row was found and its fields were copied; a missing
            // row or an exception gives false.
            bool update_res = false;
            try
            {
                // Find the configuration by its primary key
                var configToUpdate = await _applicationDBContext.Configuration.FirstOrDefaultAsync(pkey=>pkey.ConfigKey==1);

                // The lookup key is fixed at 1, so any ConfigKey carried by the argument is
                // ignored and only that single row can be changed.
                if (configToUpdate != null)
                {
                    // Update properties
                    configToUpdate.EnableAutoRefreshJobTimeline = configurationUpdate.EnableAutoRefreshJobTimeline;
                    configToUpdate.EnableAutoRefreshMachineStatusSummaryChart = configurationUpdate.EnableAutoRefreshMachineStatusSummaryChart;
                    configToUpdate.EnableAutoRefreshMaterialChart = configurationUpdate.EnableAutoRefreshMaterialChart;
                    configToUpdate.EnableJobTimeline = configurationUpdate.EnableJobTimeline;
                    configToUpdate.EnableMachineStatusSummaryChart = configurationUpdate.EnableMachineStatusSummaryChart;
                    configToUpdate.EnableMaterialChart = configurationUpdate.EnableMaterialChart;
                    configToUpdate.JobTimelineRefreshRate = configurationUpdate.JobTimelineRefreshRate;
                    configToUpdate.MachineStatusSummaryChartRefereshRate = configurationUpdate.MachineStatusSummaryChartRefereshRate;
                    configToUpdate.MaterialChartRefreshRate = configurationUpdate.MaterialChartRefreshRate;
                    configToUpdate.MaterialChartDefaultMetricUnit = configurationUpdate.MaterialChartDefaultMetricUnit;

                    // Mark the entity as modified
                    _applicationDBContext.Entry(configToUpdate).State = EntityState.Modified;

                    // Nothing has been written yet: true means the change is staged on the
                    // context, and a SaveChanges call, for example through the unit of work, is
                    // still needed to persist it.
                    update_res = true;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to update configuration settings : {ex.Message}");
                update_res= false;
            }
            return update_res;
        }
    }
}

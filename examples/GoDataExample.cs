/*
 * Creates a fresh SQLite database file and writes one finished job with two timed events through
 * the unit of work and the context. After saving, it reads the data back through a machine query,
 * a detail export by job key and the status counts, printing each result.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Taltevan.GoData.Data;
using Taltevan.GoData.Data.EntityUpdates;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.UnitOfWork;

public static class GoDataExample
{
    public static void Run()
    {
        string file = Path.Combine(Path.GetTempPath(), "godata-example.db");
        // File.Delete does nothing when the file is missing, so every run starts from an empty
        // database. Pooling=False leaves no pooled connection holding the file after use.
        File.Delete(file);
        var options = new DbContextOptionsBuilder<SuGoDataDBContexts>().UseSqlite($"Data Source={file};Pooling=False").Options;
        // The service provider is empty, so SuEntityUpdateService finds no property updater for
        // any entity type and leaves every added entity as it is.
        var context = new SuGoDataDBContexts(options, new SuEntityUpdateService(new ServiceCollection().BuildServiceProvider()));
        // EnsureCreated builds the schema and inserts the seeded status descriptions, which
        // include the 2005 code this job uses.
        context.Database.EnsureCreated();
        using var work = new SuUnitOfWork(context, new SuLoggerManager(), null);

        var start = new DateTime(2024, 3, 5, 8, 0, 0);
        // StartDate and EndDate are one hour apart, and the two events below fall 1 and 50 minutes
        // after the start.
        var job = new SuJobInfoLogsMo
        {
            JobName = "Banner", JobKey = Guid.NewGuid(), JobStatus = 2005, StartDate = start, EndDate = start.AddHours(1),
            MachineID = "M-01", MachineModel = "X200", MaterialName = "Vinyl", Unit = "cm", AppName = "App", AppVersion = "1.0",
            MachineFirmwareID = "FW1", MachineRomRevision = "R1"
        };
        work.JobInfoRespository.Add(job).Wait();
        // These description rows go through the context directly and supply the text for event IDs
        // 1001 and 1002.
        context.EventDescription.Add(new SuEventDescriptionsMo { EventID = 1001, EventDesc = "Output started" });
        context.EventDescription.Add(new SuEventDescriptionsMo { EventID = 1002, EventDesc = "Output finished" });
        work.RealTimeEventLog.Add(new SuRealTimeEventLogMo { JobID = "Banner", JobKey = job.JobKey, MachineID = "M-01", EventID = 1001, LogStamp = start.AddMinutes(1) }).Wait();
        work.RealTimeEventLog.Add(new SuRealTimeEventLogMo { JobID = "Banner", JobKey = job.JobKey, MachineID = "M-01", EventID = 1002, LogStamp = start.AddMinutes(50) }).Wait();
        // SaveChanges writes the tracked job, event and description rows, and its result is the
        // count printed.
        Console.WriteLine($"GoData: {work.SaveChanges().Result} rows written to {file}");

        // Asks for page 1 with up to 10 items for machine M-01. Each item prints its name, status
        // text and event count.
        var page = work.JobInfoRespository.GetAllEventDataByMachineID("M-01", 1, 10).Result;
        Console.WriteLine($"  page 1 of {page.Pagination.TotalPages}: {string.Join(", ", page.Items.Select(j => $"{j.JobName} ({j.JobDesc.JobStatusDescription}, {j.EventDetails.Count} events)"))}");
        var export = work.JobDetailExportRepository.GetDetailEventLogByJobKey(job.JobKey, 1, 10).Result;
        Console.WriteLine($"  export: {string.Join(", ", export.Items.Select(e => $"{e.LogStamp:HH:mm} {e.EventDescription}"))}");
        // Prints the total, completed and incomplete job counts for everything saved above.
        var counts = work.JobInfoRespository.GetJobStatusCounts().Result;
        Console.WriteLine($"  jobs: {counts.TotalJobCount}, completed {counts.TotalJobCompleted}, incomplete {counts.TotalJobIncomplete}");
    }
}

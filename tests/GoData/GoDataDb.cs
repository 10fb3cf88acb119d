/*
 * Tests create one per case and dispose it at the end. The connection is opened before the context
 * is built and stays open until Dispose, so the in-memory database lives exactly as long as the
 * helper. AddJob, AddEvent and AddEventDescriptions only stage entities in the context; nothing
 * reaches SQLite until a unit of work save.
 */
using System;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Taltevan.GoData.Data;
using Taltevan.GoData.Data.EntityUpdates;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.LoggerService;
using Taltevan.GoData.Services.UnitOfWork;

/// <summary>
/// An in-memory SQLite database with the schema created from the model, and a unit of work over it
/// as a program creates them.
/// </summary>
public sealed class GoDataDb : IDisposable
{
    /// <summary>
    /// All test dates are offsets from this one day, so each date window in the tests can be worked
    /// out exactly.
    /// </summary>
    public static readonly DateTime Day = new DateTime(2024, 3, 5);

    private readonly SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");
    public readonly SuGoDataDBContexts Context;
    public readonly SuUnitOfWork Work;

    public GoDataDb(IServiceProvider services = null)
    {
        _connection.Open();
        var options = new DbContextOptionsBuilder<SuGoDataDBContexts>().UseSqlite(_connection).Options;
        // With no provider passed, an empty one is built, so the update service finds no
        // registered service for any entity.
        Context = new SuGoDataDBContexts(options, new SuEntityUpdateService(services ?? new ServiceCollection().BuildServiceProvider()));
        // EnsureCreated builds the schema from the model, including any seeded rows, such as the
        // status descriptions the repository tests count.
        Context.Database.EnsureCreated();
        Work = new SuUnitOfWork(Context, new SuLoggerManager(), null);
    }

    public SuJobInfoLogsMo AddJob(string name, string machine, int status, DateTime start, DateTime? end = null, string model = "M1")
    {
        // A fresh JobKey keeps each job distinct even when names repeat, and the remaining columns
        // get fixed values.
        var job = new SuJobInfoLogsMo
        {
            JobName = name, MachineID = machine, MachineModel = model, JobStatus = status, StartDate = start, EndDate = end,
            JobKey = Guid.NewGuid(), MaterialName = "Vinyl", Unit = "cm", AppName = "App", AppVersion = "1.0",
            MachineFirmwareID = "FW", MachineRomRevision = "R1"
        };
        Context.JobInfoLogs.Add(job);
        return job;
    }

    public SuRealTimeEventLogMo AddEvent(SuJobInfoLogsMo job, int eventId, DateTime stamp)
    {
        // The event copies the job's name, key and machine id, which ties it to that job.
        var ev = new SuRealTimeEventLogMo { JobID = job.JobName, JobKey = job.JobKey, MachineID = job.MachineID, EventID = eventId, LogStamp = stamp, MethodName = "m" };
        Context.RealTimeEventLogs.Add(ev);
        return ev;
    }

    public void AddEventDescriptions(params int[] ids)
    {
        foreach (int id in ids)
            Context.EventDescription.Add(new SuEventDescriptionsMo { EventID = id, EventDesc = $"Event {id}" });
    }

    public void Dispose()
    {
        // The unit of work is disposed before the connection it runs over.
        Work.Dispose();
        _connection.Dispose();
    }
}

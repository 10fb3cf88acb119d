/*
 * Drives the job, event, timeline and status repositories of the unit of work through GoDataDb. It
 * covers paged and filtered reads, lifecycle updates, event additions, deletes, timeline and
 * dashboard queries, and status counts. Each test stages jobs and events with dates relative to
 * GoDataDb.Day, saves through the unit of work and then queries, so each expected count follows
 * from the staged rows. Event descriptions are staged first for every event id used, and jobs only
 * use status codes the schema accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model;
using Xunit;

public class JobRepositoryTests
{
    [Fact]
    public async Task JobsAndEventsAreStoredAndReadBackPagedAndFiltered()
    {
        using var db = new GoDataDb();
        db.AddEventDescriptions(1001, 1002);
        var a = db.AddJob("Banner", "MA", 2005, GoDataDb.Day, GoDataDb.Day.AddHours(2));
        var b = db.AddJob("Poster", "MB", 2001, GoDataDb.Day.AddDays(1));
        db.AddJob("banner", "MB", 2003, GoDataDb.Day.AddDays(2), GoDataDb.Day.AddDays(2).AddHours(1));
        db.AddEvent(a, 1001, GoDataDb.Day.AddMinutes(1));
        db.AddEvent(a, 1002, GoDataDb.Day.AddMinutes(2));
        // 2 descriptions, 3 jobs and 2 events make 7 rows.
        Assert.Equal(7, await db.Work.SaveChanges());

        var repo = db.Work.JobInfoRespository;
        var page = await repo.GetAllEventData(1, 2);
        // Page 1 of size 2 over three jobs gives a total of 3, two items and a next page.
        Assert.Equal((3, 2, true), (page.Pagination.TotalCount, page.Items.Count(), page.Pagination.HasNext));

        // Job names compare without case (NOCASE), and the status and event descriptions come along.
        var banners = await repo.GetAllEventDataByJobName("BANNER", 1, 10);
        // "Banner" and "banner" both match.
        Assert.Equal(2, banners.Pagination.TotalCount);
        SuJobInfoLogsMo first = banners.Items.First(j => j.JobKey == a.JobKey);
        // Status 2005 comes back with its description, "Job finished".
        Assert.Equal("Job finished", first.JobDesc.JobStatusDescription);
        Assert.Equal(new[] { "Event 1001", "Event 1002" }, first.EventDetails.OrderBy(e => e.LogStamp).Select(e => e.EventDesc.EventDesc));

        // MB holds Poster and the lower-case banner.
        Assert.Equal(2, (await repo.GetAllEventDataByMachineID("MB", 1, 10)).Pagination.TotalCount);
        Assert.Equal(1, (await repo.GetAllEventDataByJobNameAndMachineID("Poster", "MB", 1, 10)).Pagination.TotalCount);
        Assert.Equal(1, (await repo.GetAllEventDataByJobNames(new List<string> { "Poster" }, 1, 10)).Pagination.TotalCount);
        // A null list of names matches no job rather than every job.
        Assert.Equal(0, (await repo.GetAllEventDataByJobNames(null, 1, 10)).Pagination.TotalCount);
        Assert.Equal(3, (await repo.GetAllEventDataByMachineIDs(new List<string> { "MA", "MB" }, 1, 10)).Pagination.TotalCount);
        // Only the lower-case banner job is on MB, and its name matches "Banner" regardless of
        // case.
        Assert.Equal(1, (await repo.GetAllEventDataByJobNamesAndMachineIDs(new List<string> { "Banner" }, new List<string> { "MB" }, 1, 10)).Pagination.TotalCount);
        // Date windows need a start on or after the first date and an end on or before the second.
        Assert.Equal(2, (await repo.GetAllEventsDataByDate(GoDataDb.Day, GoDataDb.Day.AddDays(3), 1, 10)).Pagination.TotalCount);
        // Only Banner fits: banner starts on the third day, outside the window.
        Assert.Equal(1, (await repo.GetAllEventsDataByJobNamesAndDate(new List<string> { "Banner" }, GoDataDb.Day, GoDataDb.Day.AddDays(1), 1, 10)).Pagination.TotalCount);
        // Of the two MB jobs, Poster has no end, so only banner counts.
        Assert.Equal(1, (await repo.GetAllEventsDataByMachineIDsAndDate(new List<string> { "MB" }, GoDataDb.Day, GoDataDb.Day.AddDays(3), 1, 10)).Pagination.TotalCount);
        // Only Poster starts on the second day, at midnight, and it is found even though the
        // argument is 5 hours later.
        Assert.Single(await repo.GetAllEventDataByDate(GoDataDb.Day.AddDays(1).AddHours(5)));
        Assert.Equal(2, (await repo.GetAllEventDataByDateRange(GoDataDb.Day, GoDataDb.Day.AddDays(1))).Count);
        // The month adjustment shifts the year too: March a year later, less 12 months.
        Assert.Equal(3, (await repo.GetAllEventDataByDateMonth(GoDataDb.Day.AddYears(1), -12)).Count);
        // No job starts in the year after Day.
        Assert.Empty(await repo.GetAllEventDataByDateYear(GoDataDb.Day, 1));
    }

    [Fact]
    public async Task JobLifecycleUpdates()
    {
        using var db = new GoDataDb();
        db.AddEventDescriptions(1001, 1002, 1003);
        var job = db.AddJob("Banner", "MA", 2000, GoDataDb.Day);
        db.AddEvent(job, 1003, GoDataDb.Day.AddMinutes(1));
        db.AddEvent(job, 1001, GoDataDb.Day.AddMinutes(2));
        await db.Work.SaveChanges();
        var repo = db.Work.JobInfoRespository;

        // Without a 1002 event, output has not started and the check gives 0.
        Assert.Equal(0, await repo.CheckJobInfoIfOutputStarted(job.JobKey, "Banner"));
        Assert.Equal(1, await repo.CheckIfJobNameExists("Banner"));
        var update = new Taltevan.GoData.Entities.UpdateObjects.SuJobInfoLogsForUpdateDTO
        {
            MachineID = "MZ", MaterialName = "Paper", JobStatus = 2001, EndDate = DateTime.MinValue, HorizontalCopySize = 7, HorizontalJobSize = 8,
            Unit = "cm", AppName = "App", AppVersion = "2.0", MachineFirmwareID = "FW", MachineModel = "M1", MachineRomRevision = "R2"
        };
        // The update matches on both name and key, so the same key with the name "Other" returns
        // false.
        Assert.True(await repo.UpdateJobInfoLogAtStartOfOutput("Banner", job.JobKey, update));
        Assert.False(await repo.UpdateJobInfoLogAtStartOfOutput("Other", job.JobKey, update));
        db.AddEvent(job, 1002, GoDataDb.Day.AddMinutes(3)); // output started
        Assert.True(await db.Work.SaveChanges() > 0);
        Assert.Equal(1, await repo.CheckJobInfoIfOutputStarted(job.JobKey, "Banner"));
        // The tracked instance shows the update. An EndDate of DateTime.MinValue is stored as
        // null.
        Assert.Equal(("MZ", "Paper", (DateTime?)null), (job.MachineID, job.MaterialName, job.EndDate));

        update.JobStatus = 2005;
        update.EndDate = GoDataDb.Day.AddHours(1);
        Assert.True(await repo.UpdateJobInfoLogStatusAndEndDate("Banner", job.JobKey, update));
        Assert.True(await repo.UpdateJobInfoLogTotalJobOutputDone("Banner", job.JobKey));
        // The second call succeeds too, and the stored total reaches 2.
        Assert.True(await repo.UpdateJobInfoLogTotalJobOutputDone("Banner", job.JobKey));
        update.EndDate = DateTime.MinValue;
        // With a MinValue end date this update returns false, so status 2005 and the one-hour end
        // date stay as they were.
        Assert.False(await repo.UpdateJobInfoLogStatusAndEndDate("Banner", job.JobKey, update));
        await db.Work.SaveChanges();
        db.Context.ChangeTracker.Clear();
        SuJobInfoLogsMo stored = db.Context.JobInfoLogs.Single();
        // HorizontalCopySize 7 was set by the start-of-output update and survives the later
        // updates.
        Assert.Equal((2005, GoDataDb.Day.AddHours(1), 7.0, 2), (stored.JobStatus, stored.EndDate.Value, stored.HorizontalCopySize, stored.TotalOutputJobCompleted));

        // Only events after 1002 take the total segment count.
        Assert.True(await db.Work.RealTimeEventLog.UpdateTotalSegment("Banner", job.JobKey, 12));
        await db.Work.SaveChanges();
        // Ordered by id the events are 1001, 1002 and 1003. The 12 lands on 1002, the last one
        // logged; 1003 and 1001 were logged earlier and stay 0.
        Assert.Equal(new[] { 0, 0, 12 }, db.Context.RealTimeEventLogs.OrderBy(e => e.EventID).Select(e => e.SegmentCount));
    }

    [Fact]
    public async Task RealTimeEventsAreAddedAndErrorsListed()
    {
        using var db = new GoDataDb();
        db.AddEventDescriptions(1001, 1010, 1014, 1015, 1016);
        var job = db.AddJob("Banner", "MA", 2001, GoDataDb.Day);
        await db.Work.SaveChanges();
        foreach (int id in new[] { 1001, 1010, 1014, 1015, 1016 })
            await db.Work.RealTimeEventLog.Add(new SuRealTimeEventLogMo { JobID = "Banner", JobKey = job.JobKey, MachineID = "MA", EventID = id, LogStamp = GoDataDb.Day.AddMinutes(id - 1000) });
        Assert.Equal(5, await db.Work.RealTimeEventLog.SaveChanges());
        // Among these ids, 1010, 1014 and 1015 are listed as errors, while 1001 and 1016 are not.
        Assert.Equal(new[] { 1010, 1014, 1015 }, (await db.Work.RealTimeEventLog.GetAllErrorRecords()).OrderBy(i => i));
        var page = await db.Work.RealTimeEventLog.GetAll(1, 10);
        // The first item is 1001, which has both the earliest stamp and the lowest id.
        Assert.Equal(1001, page.Items.First().EventID);
        Assert.Equal(5, page.Pagination.TotalCount);
    }

    [Fact]
    public async Task DeleteLogsByMachineListOfMachinesAndAll()
    {
        using var db = new GoDataDb();
        db.AddEventDescriptions(1001);
        var a = db.AddJob("A", "MA", 2001, GoDataDb.Day);
        db.AddJob("B", "MB", 2001, GoDataDb.Day);
        db.AddJob("C", "MC", 2001, GoDataDb.Day);
        db.AddJob("D", "MD", 2001, GoDataDb.Day);
        db.AddEvent(a, 1001, GoDataDb.Day);
        await db.Work.SaveChanges();
        var repo = db.Work.JobInfoRespository;

        Assert.True(await repo.DeleteEventLogs("MA"));
        Assert.Equal(0, db.Context.RealTimeEventLogs.Count()); // the job's events go with it
        // After MA's job and its event are gone, a second delete finds nothing and returns false.
        Assert.False(await repo.DeleteEventLogs("MA"));
        // Deleting by the list removes the MB and MC jobs, which leaves only MD.
        Assert.True(await repo.DeleteEventLogsByMachineID(new List<string> { "MB", "MC" }));
        Assert.Equal(new[] { "MD" }, db.Context.JobInfoLogs.Select(j => j.MachineID));
        Assert.True(await repo.DeleteAllEventLogsAsync());
        Assert.Equal(0, db.Context.JobInfoLogs.Count());
    }

    [Fact]
    public async Task TimelineAndDashboardData()
    {
        using var db = new GoDataDb();
        db.AddEventDescriptions(1001, 1002, 1005, 1012);
        var a = db.AddJob("A", "MA", 2005, GoDataDb.Day, GoDataDb.Day.AddHours(1), "Model1");
        var b = db.AddJob("B", "mb", 2001, GoDataDb.Day.AddMonths(-1), GoDataDb.Day.AddMonths(-1).AddHours(1), "Model2");
        // C has an empty machine id and no end date.
        db.AddJob("C", "", 2000, GoDataDb.Day.AddYears(-1), null, "Model2");
        db.AddEvent(a, 1001, GoDataDb.Day.AddHours(1));
        db.AddEvent(a, 1002, GoDataDb.Day.AddHours(2));
        db.AddEvent(a, 1005, GoDataDb.Day.AddHours(3)); // not a timeline event
        db.AddEvent(b, 1012, GoDataDb.Day.AddMonths(-1));
        await db.Work.SaveChanges();
        var timeline = db.Work.JobTimeLineDataRepository;

        // A time 20 hours into Day still selects Day's events, and 1005 is left out.
        var day = await timeline.GetJobTimeLineEventByDate(GoDataDb.Day.AddHours(20), 1, 10);
        Assert.Equal(new[] { 1002, 1001 }, day.Items.Select(i => i.eventID)); // newest first
        Assert.Equal("A", day.Items.First().JobName);
        // From one month before Day up to Day, the timeline events are 1012, 1001 and 1002.
        Assert.Equal(3, (await timeline.GetJobTimeLineEventByDateRange(GoDataDb.Day.AddMonths(-1), GoDataDb.Day, 1, 10)).Pagination.TotalCount);
        // An offset of -1 selects the previous month, where only 1012 lies.
        Assert.Equal(1012, (await timeline.GetJobTimeLineEventByDateMonth(GoDataDb.Day, -1, 1, 10)).Items.Single().eventID);
        Assert.Equal(3, (await timeline.GetJobTimeLineEventByDateYear(GoDataDb.Day, 0, 1, 10)).Pagination.TotalCount);
        Assert.Equal(3, (await timeline.GetAll(1, 10)).Pagination.TotalCount);

        var repo = db.Work.JobInfoRespository;
        // The distinct machine ids leave out C's empty id, while the unique device list below
        // counts it, which gives 3.
        Assert.Equal(new[] { "MA", "mb" }, (await repo.GetDistinctMachineIDs()).OrderBy(m => m));
        Assert.Equal(3, (await repo.GetAllUniqueDeviceMachineID()).Count);
        Assert.Equal(new[] { "Model1", "Model2" }, (await repo.GetAllUniqueDeviceModel()).OrderBy(m => m));
        // The earliest start belongs to C, one year before Day.
        Assert.Equal(GoDataDb.Day.AddYears(-1), await repo.GetFirstJobStartDate());
        // "MB" finds job B, which is stored as "mb", and its end date is returned.
        var jobs = await repo.GetJobsByMachineIDAndStatus("MB");
        Assert.Equal(GoDataDb.Day.AddMonths(-1).AddHours(1), jobs.Single().EndDate);
    }

    [Fact]
    public async Task JobStatusCounts()
    {
        using var db = new GoDataDb();
        foreach (int status in new[] { 2000, 2001, 2001, 2003, 2004, 2005, 2005 })
            db.AddJob($"J{status}", "M", status, GoDataDb.Day);
        await db.Work.SaveChanges();
        var repo = db.Work.JobInfoRespository;
        var counts = await repo.GetJobStatusCounts();
        // 2 completed plus 4 incomplete make a total of 6, one fewer than the seven jobs staged,
        // so one status is counted in neither group.
        Assert.Equal((2, 4, 6), (counts.TotalJobCompleted, counts.TotalJobIncomplete, counts.TotalJobCount));
        Assert.Equal((2, 4, 6), (await repo.GetTotalCountOfCompletedJobs(), await repo.GetTotalCountOfIncompleteJobs(), await repo.GetTotalCountOfJobRun()));
        // Exactly one staged job has status 2003.
        Assert.Equal(1, await repo.GetJobStatusCount(2003));
        var statuses = await db.Work.JobStatusRepository.GetAll(1, 10);
        Assert.Equal(5, statuses.Pagination.TotalCount); // the seeded descriptions
    }
}

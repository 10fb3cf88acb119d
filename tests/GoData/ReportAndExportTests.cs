/*
 * Checks the GoData report and export repositories reached through db.Work against a small seeded
 * store. Each test starts from TwoJobs, which adds event descriptions, two jobs and four events
 * and saves them, and then disposes the store when the test ends. Most queries take a page number
 * and a page size and return Items plus Pagination.TotalCount, while a few return plain sequences.
 * Sort strings name columns, and the tests expect null back when a sort names an unknown column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Xunit;

public class ReportAndExportTests
{
    // Two jobs on two machines, each with a start event (1001) and an error (1010 or 1015).
    private static async Task<(GoDataDb db, SuJobInfoLogsMo a, SuJobInfoLogsMo b)> TwoJobs()
    {
        // The caller receives the store in the returned tuple and owns its disposal.
        var db = new GoDataDb();
        // The tests later read these back as the descriptions "Event 1001", "Event 1010" and
        // "Event 1015".
        db.AddEventDescriptions(1001, 1010, 1015);
        // Alpha runs on machine MA for one hour on the first day. The tests read its status text
        // as "Job finished", and Beta's below as "Job cancelled".
        var a = db.AddJob("Alpha", "MA", 2005, GoDataDb.Day, GoDataDb.Day.AddHours(1));
        var b = db.AddJob("Beta", "MB", 2003, GoDataDb.Day.AddDays(1), GoDataDb.Day.AddDays(1).AddHours(1));
        // Events sit one and two minutes after each job's start, which lets the date-window checks
        // below include or exclude single events.
        db.AddEvent(a, 1001, GoDataDb.Day.AddMinutes(1));
        db.AddEvent(a, 1010, GoDataDb.Day.AddMinutes(2));
        db.AddEvent(b, 1001, GoDataDb.Day.AddDays(1).AddMinutes(1));
        db.AddEvent(b, 1015, GoDataDb.Day.AddDays(1).AddMinutes(2));
        // One save after all rows are added, so every query in the tests sees the whole fixture.
        await db.Work.SaveChanges();
        return (db, a, b);
    }

    [Fact]
    public async Task FrontEndListsSortByTextAndListEventErrors()
    {
        var (db, a, b) = await TwoJobs();
        // A deconstructed tuple can't be a using declaration, so the store is bound again to a
        // discard and disposed when the test ends.
        using var _ = db;
        // Sorts descending by job name with no filter, on the first page of 10, so Beta comes
        // before Alpha.
        var complete = await db.Work.JobInfoEventCompleteRepository.GetAllJobEventData("JobName desc", null, 1, 10);
        Assert.Equal(new[] { "Beta", "Alpha" }, complete.Items.Select(j => j.JobName));
        Assert.Equal("Job cancelled", complete.Items.First().JobStatusDescription);
        Assert.Equal("Alpha", (await db.Work.JobInfoEventCompleteRepository.GetAll(1, 10)).Items.First().JobName);
        // An unknown sort column gives null rather than an empty page.
        Assert.Null(await db.Work.JobInfoEventCompleteRepository.GetAllJobEventData("NoSuchColumn", null, 1, 10));

        var details = db.Work.JobEventDetailRepository;
        // Two comma-separated sort keys plus a predicate. Within machine MB, the LogStamp key puts
        // the start event at minute 1 before the error at minute 2.
        var byMachine = await details.GetAllJobEventDetails("MachineID desc, LogStamp", p => p.MachineID == "MB", 1, 10);
        Assert.Equal(new[] { "Event 1001", "Event 1015" }, byMachine.Items.Select(d => d.EventDescription));
        Assert.All(byMachine.Items, d => Assert.Equal("MB", d.MachineID));
        // Only the error events come back, not the two 1001 start events, and MachineID desc puts
        // MB before MA.
        var errors = await details.GetAllEventErrors("MachineID desc");
        Assert.Equal(new[] { ("MB", "Event 1015"), ("MA", "Event 1010") }, errors.Select(e => (e.MachineID, e.EventDescription)));
        Assert.Null(await details.GetAllEventErrors("NoSuchColumn"));
    }

    [Fact]
    public async Task ExportsJobHeadersAndDetailsWithTheirFilters()
    {
        var (db, a, b) = await TwoJobs();
        using var _ = db;
        var headers = db.Work.JobHeaderExportRepository;
        Assert.Equal(2, (await headers.GetAll(1, 10)).Pagination.TotalCount);
        Assert.Equal("Job finished", (await headers.GetAllJobInfoByJobName("Alpha", 1, 10)).Items.Single().JobStatusDescription);
        // The twelve-hour window on the first day holds only Alpha, because Beta starts a day
        // later.
        Assert.Equal(1, (await headers.GetAllJobInfoByDate(GoDataDb.Day, GoDataDb.Day.AddHours(12), 1, 10)).Pagination.TotalCount);
        Assert.Equal(1, (await headers.GetAllJobInfoByJobNameAndDate("Beta", GoDataDb.Day, GoDataDb.Day.AddDays(2), 1, 10)).Pagination.TotalCount);
        Assert.Equal("Beta", (await headers.GetAllJobinfoByMachineID("MB", 1, 10)).Items.Single().JobName);
        // Name and machine filters combine: Alpha runs on MA, so asking for MB finds nothing.
        Assert.Equal(0, (await headers.GetAllJobinfoByJobNameAndMachineID("Alpha", "MB", 1, 10)).Pagination.TotalCount);
        Assert.Equal(1, (await headers.GetAllJobinfoByJobNameMachineIdAndLogStamp("Alpha", "MA", GoDataDb.Day, GoDataDb.Day.AddDays(1), 1, 10)).Pagination.TotalCount);
        // Beta is on MB but starts on the second day, outside the window.
        Assert.Equal(0, (await headers.GetAllJobinfoByMachineIDAndLogStamp("MB", GoDataDb.Day, GoDataDb.Day.AddHours(12), 1, 10)).Pagination.TotalCount);

        var details = db.Work.JobDetailExportRepository;
        // One detail row per event, four in all.
        Assert.Equal(4, (await details.GetAll(1, 10)).Pagination.TotalCount);
        // This looks a job up by its name, not its key.
        var alpha = await details.GetDetailEventLogByJobID("Alpha", 1, 10);
        // Sorted here because result order is not what is being checked.
        Assert.Equal(new[] { "Event 1001", "Event 1010" }, alpha.Items.Select(d => d.EventDescription).OrderBy(d => d));
        Assert.Equal(2, (await details.GetDetailEventLogByMachineID("MB", 1, 10)).Pagination.TotalCount);
        Assert.Equal(2, (await details.GetDetailEventLogByJobKey(a.JobKey, 1, 10)).Pagination.TotalCount);
        // The window ends exactly at minute 1 and still includes Alpha's start event there, so the
        // end bound is inclusive. The error at minute 2 is left out.
        Assert.Equal(1, (await details.GetDetailEventLogByLogStamp(GoDataDb.Day, GoDataDb.Day.AddMinutes(1), 1, 10)).Pagination.TotalCount);
        // Starting at Beta's error time keeps that event and drops its start at minute 1, so the
        // start bound is inclusive too.
        Assert.Equal(1, (await details.GetDetailEventLogByJobIDAndLogStamp("Beta", GoDataDb.Day.AddDays(1).AddMinutes(2), GoDataDb.Day.AddDays(2), 1, 10)).Pagination.TotalCount);
        Assert.Equal(2, (await details.GetDetailEventLogByMachineIDAndLogStamp("MA", GoDataDb.Day, GoDataDb.Day.AddDays(1), 1, 10)).Pagination.TotalCount);
        Assert.Equal(0, (await details.GetDetailEventLogByJobIDAndMachineID("Alpha", "MB", 1, 10)).Pagination.TotalCount);
        // Minute 2 to the end of Alpha's hour holds only its 1010 error.
        Assert.Equal(1, (await details.GetDetailEventLogByJobIdMachineIdAndLogStamp("Alpha", "MA", GoDataDb.Day.AddMinutes(2), GoDataDb.Day.AddHours(1), 1, 10)).Pagination.TotalCount);
    }

    [Fact]
    public async Task RealTimeEventLogReport()
    {
        var (db, a, b) = await TwoJobs();
        using var _ = db;
        var report = db.Work.RealTimeEventLogReport;
        // EventID holds the description text, not the numeric event number.
        Assert.Equal("Event 1001", (await report.GetAll(1, 10)).Items.First().EventID);
        // These overloads take no paging and return a sequence, which is counted here.
        Assert.Equal(2, (await report.GetDetailEventLogByJobID("Beta")).Count());
        Assert.Equal(2, (await report.GetDetailEventLogByJobKey(b.JobKey)).Count());
        // Called with only the job key, it returns both of Alpha's events.
        Assert.Equal(2, (await report.GetDetailEventLogByJobKeyAndEventDetailKey(a.JobKey)).Count());
        Assert.Equal(2, (await report.GetDetailEventLogByMachineID("MA", 1, 10)).Pagination.TotalCount);
        Assert.Equal(2, (await report.GetDetailEventLogByLogStamp(GoDataDb.Day, GoDataDb.Day.AddHours(1), 1, 10)).Pagination.TotalCount);
        // A window that starts and ends at minute 2 still matches Alpha's error, so both bounds
        // are inclusive.
        Assert.Single(await report.GetDetailEventLogByJobIDAndLogStamp("Alpha", GoDataDb.Day.AddMinutes(2), GoDataDb.Day.AddMinutes(2)));
        Assert.Equal(0, (await report.GetDetailEventLogByMachineIDAndLogStamp("MB", GoDataDb.Day, GoDataDb.Day.AddHours(1), 1, 10)).Pagination.TotalCount);
        Assert.Equal(2, (await report.GetDetailEventLogByJobIDAndMachineID("Beta", "MB")).Count());
        // Beta's events fall on the second day, outside a window on the first.
        Assert.Empty(await report.GetDetailEventLogByJobIdMachineIdAndLogStamp("Beta", "MB", GoDataDb.Day, GoDataDb.Day.AddHours(1)));
    }

    [Fact]
    public async Task JobInfoLogsReportFiltersByNamesMachinesAndDates()
    {
        var (db, a, b) = await TwoJobs();
        using var _ = db;
        // A third job on MA, two days after Day, saved before the report is read.
        db.AddJob("Gamma", "MA", 2001, GoDataDb.Day.AddDays(2), GoDataDb.Day.AddDays(2).AddHours(1));
        await db.Work.SaveChanges();
        var report = db.Work.JobInfoLogsReport;

        // With a page size of 2, TotalCount still counts all three jobs while Items holds only
        // Alpha and Beta.
        var all = await report.GetAll(1, 2);
        Assert.Equal(3, all.Pagination.TotalCount);
        Assert.Equal(new[] { ("Alpha", "Job finished"), ("Beta", "Job cancelled") }, all.Items.Select(r => (r.JobName, r.JobStatus)));
        // The window from Day plus one to Day plus three days covers Beta and Gamma and drops
        // Alpha.
        Assert.Equal(new[] { "Beta", "Gamma" }, (await report.GetAllJobInfoByDate(GoDataDb.Day.AddDays(1), GoDataDb.Day.AddDays(3), 1, 10)).Items.Select(r => r.JobName));
        Assert.Equal(new[] { "Alpha", "Gamma" }, (await report.GetAllJobInfoByMachineIDs(new List<string> { "MA" }, 1, 10)).Items.Select(r => r.JobName));
        // A name with no job, such as Delta, adds nothing.
        Assert.Equal(new[] { "Beta" }, (await report.GetAllJobInfoByJobNames(new List<string> { "Beta", "Delta" }, 1, 10)).Items.Select(r => r.JobName));
        // A null name list yields an empty result, not an exception.
        Assert.Equal(0, (await report.GetAllJobInfoByJobNames(null, 1, 10)).Pagination.TotalCount);
        // Names and machines must both match: Beta is on MB, so only Gamma is left.
        Assert.Equal(new[] { "Gamma" }, (await report.GetAllJobInfoByJobNameAndMachineIDs(new List<string> { "Gamma", "Beta" }, new List<string> { "MA" }, 1, 10)).Items.Select(r => r.JobName));
        // Gamma starts two days after Day, outside the one-day window.
        Assert.Equal(new[] { "Alpha" }, (await report.GetAllJobInfoByJobNamesAndDate(new List<string> { "Alpha", "Gamma" }, GoDataDb.Day, GoDataDb.Day.AddDays(1), 1, 10)).Items.Select(r => r.JobName));
        // Alpha is on MA but before the window, so only Gamma matches.
        Assert.Equal(new[] { "Gamma" }, (await report.GetAllJobInfoByMachineIDsAndDate(new List<string> { "MA" }, GoDataDb.Day.AddDays(1), GoDataDb.Day.AddDays(3), 1, 10)).Items.Select(r => r.JobName));
    }
}

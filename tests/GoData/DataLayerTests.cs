/*
 * Exercises the data layer against the in-memory SQLite database built by GoDataDb. It covers the
 * configuration and API key repositories, the unit of work's saved-row count and failure path,
 * entity update services run on save, the identity context, the custom JSON date format, filter
 * combination, and the claim and enum extension helpers. Each test builds its own database, so no
 * rows carry over between tests. Where a value must be read from the store rather than from a
 * tracked object, the change tracker is cleared first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Taltevan.GoData.Data;
using Taltevan.GoData.Data.EntityUpdates;
using Taltevan.GoData.Entities.Enums;
using Taltevan.GoData.Entities.Extensions;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.Entities.Model.PageViewingModel;
using Taltevan.GoData.Entities.UpdateObjects;
using Xunit;

public class DataLayerTests
{
    [Fact]
    public async Task ConfigurationIsReadAndUpdated()
    {
        using var db = new GoDataDb();
        var config = db.Work.ConfigurationRepository;
        // With no configuration row stored yet, the update returns false.
        Assert.False(await config.UpdateConfigurationSettings(new SuConfigurationMo { JobTimelineRefreshRate = 5 }));
        await config.Add(new SuConfigurationMo { ConfigKey = 1, JobTimelineRefreshRate = 30, EnableJobTimeline = false });
        // SaveChanges returns the number of rows written, here the single added row.
        Assert.Equal(1, await config.SaveChanges());
        Assert.True(await config.UpdateConfigurationSettings(new SuConfigurationMo { JobTimelineRefreshRate = 5, EnableJobTimeline = true, MaterialChartDefaultMetricUnit = 2 }));
        await db.Work.SaveChanges();
        // Clearing the tracker makes GetAll read the row back from SQLite instead of returning the
        // tracked instance.
        db.Context.ChangeTracker.Clear();
        SuConfigurationMo stored = (await config.GetAll(1, 10)).Items.Single();
        Assert.Equal((5, true, 2), (stored.JobTimelineRefreshRate, stored.EnableJobTimeline, stored.MaterialChartDefaultMetricUnit));
        // A second entity with the same key is refused, not silently left out of the save.
        await Assert.ThrowsAsync<InvalidOperationException>(() => config.Add(new SuConfigurationMo { ConfigKey = 1 }));
        // AddRange refuses the duplicate key in the same way as Add.
        await Assert.ThrowsAsync<InvalidOperationException>(() => config.AddRange(new[] { new SuConfigurationMo { ConfigKey = 1 } }));
    }

    [Fact]
    public async Task ApiKeysAreSavedUpdatedAndLookedUp()
    {
        using var db = new GoDataDb();
        var keys = db.Work.GetApiKeyQuery;
        var created = new DateTime(2020, 1, 1);
        Assert.True(await keys.SaveKey(new SuApiKeyMo { Key = "k-123", Owner = "Ops", Email = "ops@example.org", LicenseModel = "Site", Created = created }));
        Assert.Equal("Ops", (await keys.Execute("k-123")).Owner);
        // The key lookup is case-sensitive: "K-123" finds nothing.
        Assert.Null(await keys.Execute("K-123"));
        Assert.True(await keys.UpdateKey("k-123"));
        // UpdateKey moves Created to a later time than the stored value.
        Assert.True((await keys.Execute("k-123")).Created > created);
        // An unknown key returns false.
        Assert.False(await keys.UpdateKey("missing"));
    }

    [Fact]
    public async Task UnitOfWorkSaveChangesCountsRowsOrLogsAFailure()
    {
        using var db = new GoDataDb();
        db.AddJob("A", "M", 2001, GoDataDb.Day);
        db.AddJob("B", "M", 2001, GoDataDb.Day);
        Assert.Equal(2, await db.Work.SaveChanges());
        // A second save with nothing pending writes no rows and returns 0.
        Assert.Equal(0, await db.Work.SaveChanges());
        // A null context is refused with ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => new Taltevan.GoData.Services.UnitOfWork.SuUnitOfWork(null, new Taltevan.GoData.LoggerService.SuLoggerManager(), null));
        db.AddJob("C", "M", 1234, GoDataDb.Day); // no such job status
        // This failing save returns -1 rather than throwing, and reports the failure on standard
        // error. The test swaps Console.Error for a StringWriter to capture that report, and
        // restores the real stream in finally even if the assert fails.
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            Assert.Equal(-1, await db.Work.SaveChanges());
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("Failed to SaveChanges", log.ToString());
    }

    /// <summary>
    /// Sets AppName from JobName, which makes it visible when the service ran and which name it
    /// saw.
    /// </summary>
    private sealed class StampJobName : ISuEntityPropertyUpdateService<SuJobInfoLogsMo>
    {
        public void UpdateEntity(SuJobInfoLogsMo entity) => entity.AppName = "stamped " + entity.JobName;
    }

    [Fact]
    public async Task SavingHandsAddedAndModifiedEntitiesToTheirUpdateService()
    {
        // Registering the service in the provider that GoDataDb hands to the update service makes
        // it apply to SuJobInfoLogsMo entities.
        var services = new ServiceCollection().AddSingleton<ISuEntityPropertyUpdateService<SuJobInfoLogsMo>, StampJobName>().BuildServiceProvider();
        using var db = new GoDataDb(services);
        db.AddEventDescriptions(1001);
        var job = db.AddJob("A", "M", 2001, GoDataDb.Day);
        await db.Work.SaveChanges();
        // The service ran on the added entity, replacing the "App" that AddJob set.
        Assert.Equal("stamped A", job.AppName);
        Assert.Equal("Event 1001", db.Context.EventDescription.Single().EventDesc); // no service for this type
        // Changing the tracked job and saving runs the service again, this time on a modified
        // entity. The read-back after clearing the tracker shows the value reached the database.
        job.JobName = "B";
        await db.Work.SaveChanges();
        db.Context.ChangeTracker.Clear();
        Assert.Equal("stamped B", db.Context.JobInfoLogs.Single().AppName);
    }

    [Fact]
    public async Task AuthContextHoldsTheIdentityTablesAndTheSignedInUser()
    {
        using var connection = new SqliteConnection("Data Source=:memory:");
        // The connection stays open for the whole test, because SQLite drops an in-memory database
        // when its last connection closes.
        connection.Open();
        var accessor = new HttpContextAccessor { HttpContext = new DefaultHttpContext() };
        // The NameIdentifier claim of the signed-in user is the value CurrentUser yields, as the
        // lookup below shows.
        accessor.HttpContext.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, "user-7") }));
        using var auth = new SuAuthContext(new DbContextOptionsBuilder<SuAuthContext>().UseSqlite(connection).Options, accessor);
        auth.Database.EnsureCreated();
        auth.Users.Add(new SuUserAccounts { Id = "user-7", UserName = "ada", FirstName = "Ada", LastName = "King" });
        await auth.SaveChangesAsync();
        Assert.Equal("King", auth.Users.Single(u => u.Id == auth.CurrentUser).LastName);
        Assert.Equal(0, auth.Roles.Count());
    }

    [Fact]
    public void JsonDatesUseTheCustomFormat()
    {
        // The time serialises as year, month, day, hour, minute and second joined by dashes, and
        // it reads back to the same value.
        var dto = new SuRealTimeEventLogDTO { LogStamp = new DateTime(2024, 3, 5, 14, 7, 9) };
        string json = JsonConvert.SerializeObject(dto);
        Assert.Contains("\"LogStamp\":\"2024-03-05-14-07-09\"", json);
        Assert.Equal(dto.LogStamp, JsonConvert.DeserializeObject<SuRealTimeEventLogDTO>(json).LogStamp);

        // A null EndDate stays null in both directions, while a date in ISO form with T is
        // rejected.
        var job = JsonConvert.DeserializeObject<SuJobInfoLogsMo>("{\"StartDate\":\"2024-03-05-01-02-03\",\"EndDate\":null}");
        Assert.Equal((new DateTime(2024, 3, 5, 1, 2, 3), (DateTime?)null), (job.StartDate, job.EndDate));
        Assert.Contains("\"EndDate\":null", JsonConvert.SerializeObject(job));
        Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<SuJobInfoLogsMo>("{\"StartDate\":\"2024-03-05T01:02:03\"}"));
    }

    [Fact]
    public void CombinedFiltersMustBothHold()
    {
        Expression<Func<int, bool>> even = x => x % 2 == 0, big = x => x > 10;
        // A null on either side returns the other expression as the very same instance.
        Assert.Same(even, SuFilterHelper.CombineFilters(even, null));
        Assert.Same(big, SuFilterHelper.CombineFilters(null, big));
        // When both are given, both must hold: of 4, 11 and 12, only 12 is even and above 10.
        Func<int, bool> both = SuFilterHelper.CombineFilters(even, big).Compile();
        Assert.Equal(new[] { 12 }, new[] { 4, 11, 12 }.Where(both));
    }

    [Fact]
    public void ClaimAndEnumDescriptionExtensions()
    {
        var claims = new List<Claim> { new Claim("role", "admin") };
        Assert.Equal("admin", claims.GetClaimValue("role"));
        // Both a missing claim type and a null type give null.
        Assert.Null(claims.GetClaimValue("missing"));
        Assert.Null(claims.GetClaim(null));
        // UpdateClaim replaces the value of an existing claim type in place and appends a claim
        // for a new type, so the order stays role, then team.
        claims.UpdateClaim("role", "viewer");
        claims.UpdateClaim("team", "blue");
        Assert.Equal(new[] { "viewer", "blue" }, claims.Select(c => c.Value));

        Assert.Equal("mm2 - square millimeter", SuMetricUnits.SquareMillimeter.GetDescription());
        // An undefined value such as 42, or the default 0, comes back as its number in text, while
        // a plain int that is not an enum throws.
        Assert.Equal("42", SuEnumExtensions.GetDescription((SuMetricUnits)42));
        Assert.Equal("0", default(SuMetricUnits).GetDescription());
        Assert.Throws<ArgumentException>(() => 5.GetDescription());
    }
}

using System.Net.Http.Json;
using PelneNo.Helpers;
using StandIns;

namespace PelneNo.Tests;

/// <summary>
/// Each mode is set through PATCH api/clientOrderSettings and a restart; the jobs then run from the
/// schedule ConfigureCoravelJob set, at the chosen minute.
/// </summary>
[Collection(nameof(Service))]
public class DeactivationJobTests(Service service)
{
    /// <summary>
    /// Patches the new schedule through the running service, then starts a Service under the same
    /// name as the running one's folder, so the schedule built at start-up uses the new settings.
    /// </summary>
    private static async Task<Service> RestartWithAsync(Service running, object deactivateCronJobSettings)
    {
        var changed = await running.ClientWith(running.Token("Admin")).PatchAsJsonAsync("api/clientOrderSettings", new { deactivateCronJobSettings });
        changed.EnsureSuccessStatusCode();
        return new Service(Path.GetFileName(running.Folder));
    }

    /// <summary>
    /// Counts every push accepted so far for the ID and title, so only the difference between two
    /// calls means anything.
    /// </summary>
    private static int Notices(string idNumber, string title) => Servers.Pushes.Count(p => p.IdNumber == idNumber && p.Title == title);

    [Fact]
    public async Task DailyWeeklyAndMonthlyModesDeactivateEveryConditionAtTheSetTime()
    {
        try
        {
            var running = new Service("deactivate-all");
            // Each row is (settings, a time that must not trigger, the time that must). Daily at
            // 05:30: 05:29 against 05:30 on the 16th. Weekly: 2026-12-16 is a Wednesday (3,
            // counting Sunday as 0), against Tuesday the 15th at the same 13:30. Monthly on the
            // 15th at 09:00, against the 14th.
            foreach (var (settings, before, at) in new (object, DateTime, DateTime)[]
            {
                (new { mode = 1, hour = 5, minute = 30 }, new(2026, 12, 16, 5, 29, 0), new(2026, 12, 16, 5, 30, 0)),
                (new { mode = 2, dayOfWeek = 3, hour = 13, minute = 30 }, new(2026, 12, 15, 13, 30, 0), new(2026, 12, 16, 13, 30, 0)),
                (new { mode = 3, dayOfMonth = 15, hour = 9, minute = 0 }, new(2026, 12, 14, 9, 0, 0), new(2026, 12, 15, 9, 0, 0)),
            })
            {
                // Each pass replaces the running Service with one restarted in the row's mode, so
                // each row is tested under its own schedule only.
                running = await RestartWithAsync(running, settings);
                var conditions = new[]
                {
                    await running.ActivateInDatabaseAsync("A123456789", 1, DateTimeWrapper.Now),
                    await running.ActivateInDatabaseAsync("B223456789", 1, DateTimeWrapper.Now),
                };
                // Baseline counts of reset notices, taken before any scheduled run.
                var notices = (Notices("A123456789", "跟單設定重置通知"), Notices("B223456789", "跟單設定重置通知"));

                await running.RunScheduleAtAsync(before);
                // One minute or one day early, nothing is deactivated.
                foreach (var condition in conditions) Assert.True(await running.IsValidAsync(condition));

                await running.RunScheduleAtAsync(at);
                foreach (var condition in conditions) Assert.False(await running.IsValidAsync(condition));
                // Each ID has one condition, so each gets exactly one more reset notice.
                Assert.Equal((notices.Item1 + 1, notices.Item2 + 1), (Notices("A123456789", "跟單設定重置通知"), Notices("B223456789", "跟單設定重置通知")));
            }
        }
        finally
        {
            // Runs even when an assertion fails, so the shared service gets its settings back
            // after the mode changes.
            service.RestoreSettings();
        }
    }
}

/// <summary>
/// A service restarted in expiry mode, with conditions valid for three days.
/// </summary>
public sealed class ExpiryModeService
{
    /// <summary>
    /// Built once for all the tests of ExpiryJobTests. It sets mode 4 with a three-day expiry on
    /// the Service named expiry, then starts that Service again under the same name so its schedule
    /// runs in expiry mode. A constructor cannot await, so the PATCH is waited on synchronously.
    /// </summary>
    public ExpiryModeService()
    {
        var first = new Service("expiry");
        var changed = first.ClientWith(first.Token("Admin")).PatchAsJsonAsync("api/clientOrderSettings",
            new { deactivateCronJobSettings = new { mode = 4, conditionExpiryDays = 3 } }).GetAwaiter().GetResult();
        changed.EnsureSuccessStatusCode();
        Running = new Service("expiry");
    }

    public Service Running { get; }
}

[Collection(nameof(Service))]
public class ExpiryJobTests(Service service, ExpiryModeService expiry) : IClassFixture<ExpiryModeService>, IDisposable
{
    /// <summary>
    /// xUnit disposes the test class after each test, so the settings are restored after every
    /// test.
    /// </summary>
    public void Dispose() => service.RestoreSettings();

    /// <summary>
    /// Activated at noon Taipei time on the given day.
    /// </summary>
    private Task<long> ActivatedOnAsync(string idNumber, int day) =>
        expiry.Running.ActivateInDatabaseAsync(idNumber, 2, new DateTime(2026, 12, day, 4, 0, 0, DateTimeKind.Utc));

    [Fact]
    public async Task At14ConditionsActivatedMoreThanTheExpiryDaysBeforeAreDeactivated()
    {
        // A run at 14:00 on Wednesday 16 Dec has 16 Dec as its check date; three expiry days back
        // gives 13 Dec. The condition from Saturday 12 Dec is older and expires, while the one
        // from Sunday 13 Dec is kept.
        var expired = await ActivatedOnAsync("A123456789", 12);
        var kept = await ActivatedOnAsync("A123456789", 13);
        var notices = Servers.Pushes.Count(p => p.IdNumber == "A123456789" && p.Title == "跟單設定重置通知");
        int ExpiryNotices() => Servers.Pushes.Count(p => p.IdNumber == "A123456789" && p.Title == "跟單設定到期通知");
        var expiryNotices = ExpiryNotices();

        // At 13:59 the job has not run yet, so the old condition is still valid.
        await expiry.Running.RunScheduleAtAsync(new DateTime(2026, 12, 16, 13, 59, 0));
        Assert.True(await expiry.Running.IsValidAsync(expired));

        await expiry.Running.RunScheduleAtAsync(new DateTime(2026, 12, 16, 14, 0, 0));
        Assert.False(await expiry.Running.IsValidAsync(expired));
        Assert.True(await expiry.Running.IsValidAsync(kept));
        // Only the deactivated condition brings a reset notice.
        Assert.Equal(notices + 1, Servers.Pushes.Count(p => p.IdNumber == "A123456789" && p.Title == "跟單設定重置通知"));
        // Only the condition that the next day's run deactivates is told it expires.
        Assert.Equal(expiryNotices + 1, ExpiryNotices());
    }

    [Fact]
    public async Task OnAWeekendTheCheckDateIsThatWeeksFriday()
    {
        // Sunday 20 Dec takes Friday 18 Dec as its check date; three days back gives 15 Dec, so
        // the condition from 14 Dec expires and the one from 15 Dec is kept. Counting from the
        // 20th itself would have expired both.
        var expired = await ActivatedOnAsync("A123456789", 14);
        var kept = await ActivatedOnAsync("A123456789", 15);

        await expiry.Running.RunScheduleAtAsync(new DateTime(2026, 12, 20, 14, 0, 0));

        Assert.False(await expiry.Running.IsValidAsync(expired));
        Assert.True(await expiry.Running.IsValidAsync(kept));
    }

    [Fact]
    public async Task TheExpiryNoticeGoesOutOnceForEachText()
    {
        // Activated on Monday 21 Dec. With three expiry days it is due at the 14:00 run of 25 Dec,
        // whose cutoff, 22 Dec, comes after the 21st.
        await ActivatedOnAsync("B223456789", 21);
        int Notices(string hours) => Servers.Pushes.Count(p => p.IdNumber == "B223456789" && p.Title == "跟單設定到期通知" && p.Content.Contains($"將於 {hours} 小時後到期"));
        var before = Servers.Pushes.Count(p => p.IdNumber == "B223456789" && p.Title == "跟單設定到期通知");

        // A run at 13:00 on the day before sends no expiry notice.
        await expiry.Running.RunScheduleAtAsync(new DateTime(2026, 12, 24, 13, 0, 0));
        Assert.Equal(before, Servers.Pushes.Count(p => p.IdNumber == "B223456789" && p.Title == "跟單設定到期通知"));

        await expiry.Running.RunScheduleAtAsync(new DateTime(2026, 12, 25, 13, 0, 0));
        // The same 13:00 run twice sends the text saying the condition expires in 1 hour only
        // once.
        await expiry.Running.RunScheduleAtAsync(new DateTime(2026, 12, 25, 13, 0, 0));
        Assert.Equal(1, Notices("1"));

        // A 12:00 run has a different text, two hours, so it goes out once even after the one-hour
        // notice was sent.
        await expiry.Running.RunScheduleAtAsync(new DateTime(2026, 12, 25, 12, 0, 0));
        Assert.Equal(1, Notices("2"));
    }
}

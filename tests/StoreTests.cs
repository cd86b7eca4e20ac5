/*
 * Exercises the SQLite store's job, memory and project methods against a temporary database file.
 * xUnit creates a new instance for each test, so each test gets its own file, whose schema the
 * constructor builds synchronously.
 */
using OptiLanguageMaster.Core.Data;
using OptiLanguageMaster.Core.Enums;

public class StoreTests
{
    private readonly SqliteTranslationStore s = new($"Data Source={Path.GetTempFileName()}");

    public StoreTests() => s.EnsureSchemaAsync().Wait();

    [Fact]
    public async Task Jobs()
    {
        var id = await s.CreateJobAsync(new(), [new() { ContentId = 5 }, new() { ContentId = 3 }]);
        await s.CreateJobAsync(new(), []);
        // The updates are started together. The item update targets index 1, the second inserted
        // item, which is content 3.
        await Task.WhenAll(s.UpdateJobStatusAsync(id, TranslationJobStatus.Failed), s.SetHangfireJobIdAsync(id, "h"), s.IncrementCompletedAsync(id), s.IncrementFailedAsync(id),
            s.IncrementCachedAsync(id), s.UpdateItemStatusAsync((await s.GetJobItemsAsync(id))[1].Id, TranslationItemStatus.Failed, null, null));
        var j = await s.GetJobAsync(id);
        // Expected: HangfireJobId h and counters 1 1 1, one Failed job, two jobs in total, and
        // items in insertion order with only content 3 failed.
        Assert.Equal("h111 1 2 5Pending3Failed", $"{j.HangfireJobId}{j.CompletedCount}{j.FailedCount}{j.CachedCount} {(await s.GetJobsAsync(new(j.Status, 1, 1))).TotalCount} {(await s.GetRecentJobsAsync()).Count} "
            + string.Concat((await s.GetJobItemsAsync(id)).Select(i => $"{i.ContentId}{i.Status}")));
        await s.DeleteAllJobsAsync();
        Assert.Empty(await s.GetRecentJobsAsync());
    }

    [Fact]
    public async Task Memory()
    {
        Guid a = Guid.NewGuid(), b = Guid.NewGuid();
        // The repeated (a, T, de) save replaces its row, leaving four rows.
        foreach (var (g, p, l) in new[] { (a, "T", "de"), (a, "T", "de"), (a, "B", "de"), (a, "T", "fr"), (b, "T", "de") })
            await s.SaveAsync(new() { ContentGuid = g, PropertyName = p, TargetLanguage = l, SourceTextHash = "h", ProviderId = "p", TranslatedText = p });
        // B is dropped for its hash mismatch, and L has no row.
        Assert.Equal("T", (await s.GetBatchAsync(a, "de", "p", [("T", "h"), ("B", "x"), ("L", "h")])).Single().Key);
        await s.InvalidateAsync(a, "T", "de");
        // The invalidated T lookup gives null, which adds nothing to the string.
        Assert.Equal("B", (await s.GetAsync(a, "B", "de", "h", "p")).TranslatedText + (await s.GetAsync(a, "T", "de", "h", "p")));
        await s.InvalidateForContentAsync(a, "de");
        Assert.Equal([b], await s.GetCachedGuidsAsync("de", [a, b]));
        await s.InvalidateForLanguageAsync("de");
        // Only a's French row survives the German purge.
        Assert.Equal([a], (await s.GetCachedGuidsAsync("de", [a, b])).Concat(await s.GetCachedGuidsAsync("fr", [a, b])));
    }

    [Fact]
    public async Task Projects()
    {
        var id = await s.CreateAsync(new(), [new() { ContentId = 1 }, new() { ContentId = 2 }]);
        await s.AddItemsAsync(id, [new() { ContentId = 3 }]);
        await s.RemoveItemAsync((await s.GetItemsAsync(id))[0].Id);
        await s.CompleteAsync(id);
        // The item for content 1 was removed, leaving 2 and 3, so filtering for 1 and 3 yields
        // only 3.
        Assert.Equal("23 3 1 True 2", string.Join(" ", string.Concat(await s.GetMemberContentIdsAsync(id)), (await s.GetItemsByContentIdsAsync(id, [1, 3])).Single().ContentId,
            (await s.GetAllAsync()).Count, (await s.GetAsync(id)).IsCompleted, await s.GetProjectItemCountAsync(id)));
        await s.DeleteAsync(id);
        Assert.Equal((null, 0), (await s.GetAsync(id), (await s.GetItemsAsync(id)).Count));
    }
}

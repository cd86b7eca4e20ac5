/*
 * Runs the translation flow end to end on an in-memory content tree and a SQLite store. It lists
 * the root page and its block, records a German job for the block and writes the translation. It
 * then marks the item completed and prints the job counters and the block's new status.
 */
using ContentHost;
using OptiLanguageMaster.Core.Content;
using OptiLanguageMaster.Core.Data;
using OptiLanguageMaster.Core.Enums;

var site = new ContentRepository { Languages = { "en", "de", "fr" } };
foreach (var (id, parentId) in new[] { (1, 0), (2, 1), (3, 1), (4, 3), (5, 0) })
    site.Add(new() { Id = id, ParentId = parentId, Name = $"#{id}", IsPage = id % 2 == 1, TranslatableProperties = { "Text" } });
var store = new SqliteTranslationStore($"Data Source={args.FirstOrDefault() ?? Path.GetTempFileName()}");
var tree = new TranslationContentTreeService(site);
await store.EnsureSchemaAsync();

// Odd ids are pages. Page 5 has no child block and is dropped, so Single finds page 1, whose only
// block is 2 because child 3 is a page.
var page = (await tree.GetRootPagesAsync("en")).Single();
var block = (await tree.GetPageBlocksAsync(page.Content, "en")).Single();
Console.WriteLine($"Page {page.Name} {string.Concat(page.TranslationStatus)}, block {block.Name} {string.Concat(block.TranslationStatus)}");
var jobId = await store.CreateJobAsync(new() { TargetLanguage = "de" }, [new() { ContentId = block.Content.Id }]);
await new TranslationWriter(site).WriteTranslationAsync(block.Content.Id, "de", new Dictionary<string, string> { ["Text"] = "Hallo" }, "Published");
await store.UpdateItemStatusAsync((await store.GetJobItemsAsync(jobId))[0].Id, TranslationItemStatus.Completed, null, null);
await store.IncrementCompletedAsync(jobId);
var job = await store.GetJobAsync(jobId);
Console.WriteLine($"Job: {job.CompletedCount} completed, {job.FailedCount} failed; in de: {(await tree.GetTranslationStatusAsync([block.Content], "de"))[block.Content]}");

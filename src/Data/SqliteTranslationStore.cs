/*
 * Persists translation jobs, translation memory and translation projects in one SQLite database
 * through Dapper. Each command opens its own connection and disposes it afterwards, so the class
 * keeps no state beyond the connection string. EnsureSchemaAsync must have created the tables
 * before any other call. Create methods assign ids and timestamps to the caller's objects before
 * inserting them. Most list reads order by SQLite's implicit rowid, which grows with each insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Data.Sqlite;
using OptiLanguageMaster.Core.Enums;
using OptiLanguageMaster.Core.Interfaces;
using OptiLanguageMaster.Core.Models;

namespace OptiLanguageMaster.Core.Data;

public class SqliteTranslationStore(string connectionString) : ITranslationJobStore, ITranslationMemoryStore, ITranslationProjectStore
{
    /// <summary>
    /// WHERE fragment for one content item in one target language; callers must pass contentGuid
    /// and targetLanguage parameters.
    /// </summary>
    private const string MemoryKey = "ContentGuid = @contentGuid AND TargetLanguage = @targetLanguage";

    /// <summary>
    /// Registers the Guid handler in Dapper's global registry once, before the class is first used,
    /// so it also applies to other Dapper calls in the process.
    /// </summary>
    static SqliteTranslationStore() => SqlMapper.AddTypeHandler(new GuidHandler());

    /// <summary>
    /// Idempotent because of IF NOT EXISTS. Columns carry no types, and every INSERT below supplies
    /// values by position, so the column order here must match those VALUES lists. Translation
    /// memory holds one row per content, property and language; provider and source hash are not
    /// part of that key.
    /// </summary>
    public Task EnsureSchemaAsync(CancellationToken ct = default) => ExecuteAsync(@"
        CREATE TABLE IF NOT EXISTS TranslationJobs (Id PRIMARY KEY, TargetLanguage, Status, HangfireJobId, CompletedCount, FailedCount, CachedCount, Created);
        CREATE TABLE IF NOT EXISTS TranslationJobItems (Id PRIMARY KEY, JobId, ContentId, Status, ActualProviderId, ErrorDetail, Created);
        CREATE TABLE IF NOT EXISTS TranslationMemory (ContentGuid, PropertyName, TargetLanguage, SourceTextHash, ProviderId, TranslatedText, PRIMARY KEY (ContentGuid, PropertyName, TargetLanguage));
        CREATE TABLE IF NOT EXISTS TranslationProjects (Id PRIMARY KEY, Name, Created, IsCompleted);
        CREATE TABLE IF NOT EXISTS TranslationProjectItems (Id PRIMARY KEY, ProjectId, ContentId);", null, ct);

    /// <summary>
    /// The job and each item get fresh ids, and the items share the job's Created time, so reading
    /// items back falls back to rowid, which is list order.
    /// </summary>
    public async Task<Guid> CreateJobAsync(TranslationJob job, IReadOnlyList<TranslationJobItem> items, CancellationToken ct = default)
    {
        (job.Id, job.Created) = (Guid.NewGuid(), DateTime.UtcNow);
        await ExecuteAsync("INSERT INTO TranslationJobs VALUES (@Id, @TargetLanguage, @Status, @HangfireJobId, @CompletedCount, @FailedCount, @CachedCount, @Created)", job, ct);
        foreach (var item in items)
            (item.Id, item.JobId, item.Created) = (Guid.NewGuid(), job.Id, job.Created);
        // Dapper runs the statement once for each element, so an empty list adds no item rows and
        // leaves just the job.
        await ExecuteAsync("INSERT INTO TranslationJobItems VALUES (@Id, @JobId, @ContentId, @Status, @ActualProviderId, @ErrorDetail, @Created)", items, ct);
        return job.Id;
    }

    public async Task<TranslationJob> GetJobAsync(Guid jobId, CancellationToken ct = default) => (await QueryAsync<TranslationJob>("SELECT * FROM TranslationJobs WHERE Id = @jobId", new { jobId }, ct)).FirstOrDefault();

    /// <summary>
    /// Returns the newest count jobs of any status, as page 1 with a page size of count.
    /// </summary>
    public async Task<IReadOnlyList<TranslationJob>> GetRecentJobsAsync(int count = 50, CancellationToken ct = default) => (await GetJobsAsync(new(null, 1, count), ct)).Items;

    public async Task<PagedResult<TranslationJob>> GetJobsAsync(JobFilter filter, CancellationToken ct = default)
    {
        // Shared by the page query and the count query; a null Status parameter makes the filter
        // match every job.
        const string where = "FROM TranslationJobs WHERE @Status IS NULL OR Status = @Status";
        // Turns the 1-based page into a row offset: page 3 with size 20 skips 40 rows.
        var param = new { filter.Status, filter.PageSize, Skip = (filter.Page - 1) * filter.PageSize };
        var jobs = await QueryAsync<TranslationJob>($"SELECT * {where} ORDER BY rowid DESC LIMIT @PageSize OFFSET @Skip", param, ct);
        // TotalCount counts every matching job, not just the rows on this page.
        return new(jobs, (await QueryAsync<int>($"SELECT COUNT(*) {where}", param, ct))[0]);
    }

    /// <summary>
    /// Created ties within a job, so rowid keeps items in insertion order.
    /// </summary>
    public Task<IReadOnlyList<TranslationJobItem>> GetJobItemsAsync(Guid jobId, CancellationToken ct = default) => QueryAsync<TranslationJobItem>("SELECT * FROM TranslationJobItems WHERE JobId = @jobId ORDER BY Created, rowid", new { jobId }, ct);

    public Task UpdateJobStatusAsync(Guid jobId, TranslationJobStatus status, CancellationToken ct = default) => ExecuteAsync("UPDATE TranslationJobs SET Status = @status WHERE Id = @jobId", new { jobId, status }, ct);

    public Task SetHangfireJobIdAsync(Guid jobId, string hangfireJobId, CancellationToken ct = default) => ExecuteAsync("UPDATE TranslationJobs SET HangfireJobId = @hangfireJobId WHERE Id = @jobId", new { jobId, hangfireJobId }, ct);

    public Task UpdateItemStatusAsync(Guid itemId, TranslationItemStatus status, string actualProviderId, string errorDetail, CancellationToken ct = default) => ExecuteAsync("UPDATE TranslationJobItems SET Status = @status, ActualProviderId = @actualProviderId, ErrorDetail = @errorDetail WHERE Id = @itemId", new { itemId, status, actualProviderId, errorDetail }, ct);

    /// <summary>
    /// The increment runs inside SQLite as one UPDATE, so the caller never reads the counter and
    /// writes it back.
    /// </summary>
    public Task IncrementCompletedAsync(Guid jobId, CancellationToken ct = default) => ExecuteAsync("UPDATE TranslationJobs SET CompletedCount = CompletedCount + 1 WHERE Id = @jobId", new { jobId }, ct);

    public Task IncrementFailedAsync(Guid jobId, CancellationToken ct = default) => ExecuteAsync("UPDATE TranslationJobs SET FailedCount = FailedCount + 1 WHERE Id = @jobId", new { jobId }, ct);

    public Task IncrementCachedAsync(Guid jobId, CancellationToken ct = default) => ExecuteAsync("UPDATE TranslationJobs SET CachedCount = CachedCount + 1 WHERE Id = @jobId", new { jobId }, ct);

    /// <summary>
    /// Deletes items before jobs, in one command holding two statements.
    /// </summary>
    public Task DeleteAllJobsAsync(CancellationToken ct = default) => ExecuteAsync("DELETE FROM TranslationJobItems; DELETE FROM TranslationJobs;", null, ct);

    /// <summary>
    /// Single-property lookup through GetBatchAsync. It returns null unless a row matches both the
    /// provider and the source hash.
    /// </summary>
    public async Task<TranslationMemoryRecord> GetAsync(Guid contentGuid, string propertyName, string targetLanguage, string sourceTextHash, string providerId, CancellationToken ct = default) => (await GetBatchAsync(contentGuid, targetLanguage, providerId, [(propertyName, sourceTextHash)], ct)).GetValueOrDefault(propertyName);

    /// <summary>
    /// Upserts on the content, property and language key. Saving the same key again replaces the
    /// hash, provider and text instead of adding a row.
    /// </summary>
    public Task SaveAsync(TranslationMemoryRecord record, CancellationToken ct = default) => ExecuteAsync(@"
        INSERT INTO TranslationMemory VALUES (@ContentGuid, @PropertyName, @TargetLanguage, @SourceTextHash, @ProviderId, @TranslatedText)
        ON CONFLICT DO UPDATE SET SourceTextHash = excluded.SourceTextHash, ProviderId = excluded.ProviderId, TranslatedText = excluded.TranslatedText", record, ct);

    public Task InvalidateAsync(Guid contentGuid, string propertyName, string targetLanguage, CancellationToken ct = default) => ExecuteAsync($"DELETE FROM TranslationMemory WHERE {MemoryKey} AND PropertyName = @propertyName", new { contentGuid, propertyName, targetLanguage }, ct);

    public Task InvalidateForContentAsync(Guid contentGuid, string targetLanguage, CancellationToken ct = default) => ExecuteAsync($"DELETE FROM TranslationMemory WHERE {MemoryKey}", new { contentGuid, targetLanguage }, ct);

    public Task InvalidateForLanguageAsync(string targetLanguage, CancellationToken ct = default) => ExecuteAsync("DELETE FROM TranslationMemory WHERE TargetLanguage = @targetLanguage", new { targetLanguage }, ct);

    /// <summary>
    /// Returns content that has memory for any property or provider in the language; the set drops
    /// duplicates that come from several properties.
    /// </summary>
    public async Task<IReadOnlySet<Guid>> GetCachedGuidsAsync(string targetLanguage, IReadOnlyList<Guid> contentGuids, CancellationToken ct = default) => (await QueryAsync<Guid>("SELECT ContentGuid FROM TranslationMemory WHERE TargetLanguage = @targetLanguage AND ContentGuid IN @contentGuids", new { targetLanguage, contentGuids }, ct)).ToHashSet();

    /// <summary>
    /// SQL narrows rows by content, language, provider and property names, with Dapper expanding
    /// the list for IN. The name and hash pairs are then checked in memory, so a row whose stored
    /// hash differs from the requested one is left out. The key allows one row per property, so
    /// ToDictionary meets no duplicates. Keys T/h, B/x and L/h against stored T/h and B/h give only
    /// T.
    /// </summary>
    public async Task<IReadOnlyDictionary<string, TranslationMemoryRecord>> GetBatchAsync(Guid contentGuid, string targetLanguage, string providerId, IReadOnlyList<(string propertyName, string sourceTextHash)> keys, CancellationToken ct = default) =>
        (await QueryAsync<TranslationMemoryRecord>($"SELECT * FROM TranslationMemory WHERE {MemoryKey} AND ProviderId = @providerId AND PropertyName IN @names",
            new { contentGuid, targetLanguage, providerId, names = keys.Select(k => k.propertyName) }, ct))
        .Where(r => keys.Contains((r.PropertyName, r.SourceTextHash))).ToDictionary(r => r.PropertyName);

    public Task<IReadOnlyList<TranslationProject>> GetAllAsync(CancellationToken ct = default) => QueryAsync<TranslationProject>("SELECT * FROM TranslationProjects ORDER BY rowid DESC", null, ct);

    public async Task<TranslationProject> GetAsync(Guid id, CancellationToken ct = default) => (await QueryAsync<TranslationProject>("SELECT * FROM TranslationProjects WHERE Id = @id", new { id }, ct)).FirstOrDefault();

    public Task<IReadOnlyList<ProjectItem>> GetItemsAsync(Guid projectId, CancellationToken ct = default) => QueryAsync<ProjectItem>("SELECT * FROM TranslationProjectItems WHERE ProjectId = @projectId ORDER BY rowid", new { projectId }, ct);

    /// <summary>
    /// Sets the id, creation time and an open state on the caller's project, then inserts it and
    /// its items in separate commands.
    /// </summary>
    public async Task<Guid> CreateAsync(TranslationProject project, IReadOnlyList<ProjectItem> items, CancellationToken ct = default)
    {
        (project.Id, project.Created, project.IsCompleted) = (Guid.NewGuid(), DateTime.UtcNow, false);
        await ExecuteAsync("INSERT INTO TranslationProjects VALUES (@Id, @Name, @Created, @IsCompleted)", project, ct);
        await AddItemsAsync(project.Id, items, ct);
        return project.Id;
    }

    /// <summary>
    /// Stamps each item with a new id and the project id, then Dapper inserts it with one statement
    /// per item.
    /// </summary>
    public Task AddItemsAsync(Guid projectId, IReadOnlyList<ProjectItem> items, CancellationToken ct = default)
    {
        foreach (var item in items)
            (item.Id, item.ProjectId) = (Guid.NewGuid(), projectId);
        return ExecuteAsync("INSERT INTO TranslationProjectItems VALUES (@Id, @ProjectId, @ContentId)", items, ct);
    }

    public Task RemoveItemAsync(Guid itemId, CancellationToken ct = default) => ExecuteAsync("DELETE FROM TranslationProjectItems WHERE Id = @itemId", new { itemId }, ct);

    /// <summary>
    /// Counts by loading every item of the project.
    /// </summary>
    public async Task<int> GetProjectItemCountAsync(Guid projectId, CancellationToken ct = default) => (await GetItemsAsync(projectId, ct)).Count;

    public Task CompleteAsync(Guid projectId, CancellationToken ct = default) => ExecuteAsync("UPDATE TranslationProjects SET IsCompleted = 1 WHERE Id = @projectId", new { projectId }, ct);

    /// <summary>
    /// Deletes items first, then the project, in one command of two statements.
    /// </summary>
    public Task DeleteAsync(Guid projectId, CancellationToken ct = default) => ExecuteAsync("DELETE FROM TranslationProjectItems WHERE ProjectId = @projectId; DELETE FROM TranslationProjects WHERE Id = @projectId;", new { projectId }, ct);

    /// <summary>
    /// A content id added twice appears once in the set.
    /// </summary>
    public async Task<IReadOnlySet<int>> GetMemberContentIdsAsync(Guid projectId, CancellationToken ct = default) => (await GetItemsAsync(projectId, ct)).Select(i => i.ContentId).ToHashSet();

    /// <summary>
    /// Filters in memory and keeps the rowid order of GetItemsAsync.
    /// </summary>
    public async Task<IReadOnlyList<ProjectItem>> GetItemsByContentIdsAsync(Guid projectId, IReadOnlyList<int> contentIds, CancellationToken ct = default) => (await GetItemsAsync(projectId, ct)).Where(i => contentIds.Contains(i.ContentId)).ToList();

    /// <summary>
    /// Dapper opens the new connection for the command and closes it, and using disposes it when
    /// the method ends.
    /// </summary>
    private async Task ExecuteAsync(string sql, object param, CancellationToken ct)
    {
        using var connection = new SqliteConnection(connectionString);
        await connection.ExecuteAsync(new CommandDefinition(sql, param, cancellationToken: ct));
    }

    private async Task<IReadOnlyList<T>> QueryAsync<T>(string sql, object param, CancellationToken ct)
    {
        using var connection = new SqliteConnection(connectionString);
        // AsList materialises the rows before the connection is disposed.
        return (await connection.QueryAsync<T>(new CommandDefinition(sql, param, cancellationToken: ct))).AsList();
    }

    /// <summary>
    /// SetValue hands the Guid to the parameter unchanged; Parse expects each Guid column to come
    /// back as text.
    /// </summary>
    private class GuidHandler : SqlMapper.TypeHandler<Guid>
    {
        public override void SetValue(IDbDataParameter parameter, Guid value) => parameter.Value = value;

        public override Guid Parse(object value) => Guid.Parse((string)value);
    }
}

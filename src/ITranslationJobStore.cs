/*
 * Declares storage for translation jobs and their items. A job and its items are created in one
 * call that returns the job's Guid, and the other calls use that Guid to read the job, list its
 * items, set its status, attach a Hangfire job ID and raise its completed, failed and cached
 * counters. Item status is changed through the item's own ID.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OptiLanguageMaster.Core.Enums;
using OptiLanguageMaster.Core.Models;

namespace OptiLanguageMaster.Core.Interfaces;

public interface ITranslationJobStore
{
    /// <summary>
    /// Prepares the storage schema. It takes nothing but a cancellation token and returns no value,
    /// so a failure can only show up as an exception or a faulted task.
    /// </summary>
    Task EnsureSchemaAsync(CancellationToken ct = default);

    /// <summary>
    /// Persists a new translation job and its items. Returns the job ID.
    /// </summary>
    Task<Guid> CreateJobAsync(TranslationJob job, IReadOnlyList<TranslationJobItem> items, CancellationToken ct = default);

    /// <summary>
    /// Looks up a job by the Guid that CreateJobAsync returned.
    /// </summary>
    Task<TranslationJob> GetJobAsync(Guid jobId, CancellationToken ct = default);

    /// <summary>
    /// Returns recent jobs ordered by created descending, limited to the most recent N.
    /// </summary>
    Task<IReadOnlyList<TranslationJob>> GetRecentJobsAsync(int count = 50, CancellationToken ct = default);

    /// <summary>
    /// Returns filtered and paged jobs with total count for pagination.
    /// </summary>
    Task<PagedResult<TranslationJob>> GetJobsAsync(JobFilter filter, CancellationToken ct = default);

    /// <summary>
    /// Returns all items for a given job, ordered by created ascending.
    /// </summary>
    Task<IReadOnlyList<TranslationJobItem>> GetJobItemsAsync(Guid jobId, CancellationToken ct = default);

    /// <summary>
    /// Sets the status of the job as a whole; the status of each item is set separately through
    /// UpdateItemStatusAsync.
    /// </summary>
    Task UpdateJobStatusAsync(Guid jobId, TranslationJobStatus status, CancellationToken ct = default);

    /// <summary>
    /// Stores the string ID of a Hangfire background job against this job's Guid.
    /// </summary>
    Task SetHangfireJobIdAsync(Guid jobId, string hangfireJobId, CancellationToken ct = default);

    /// <summary>
    /// Records an item's outcome along with the provider that actually handled it and an error
    /// text, both passed as plain strings.
    /// </summary>
    Task UpdateItemStatusAsync(Guid itemId, TranslationItemStatus status, string actualProviderId, string errorDetail, CancellationToken ct = default);

    /// <summary>
    /// Raises the job's completed counter by one, and the failed and cached counters below work the
    /// same way. None of the three takes an item ID, so no count is tied to a particular item.
    /// </summary>
    Task IncrementCompletedAsync(Guid jobId, CancellationToken ct = default);

    Task IncrementFailedAsync(Guid jobId, CancellationToken ct = default);

    Task IncrementCachedAsync(Guid jobId, CancellationToken ct = default);

    /// <summary>
    /// Deletes all jobs and their items.
    /// </summary>
    Task DeleteAllJobsAsync(CancellationToken ct = default);
}

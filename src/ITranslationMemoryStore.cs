/*
 * Declares a cache of earlier translations, keyed by content GUID, property name and target
 * language. Lookups also match a hash of the source text and a provider ID. A caller reads one
 * record with GetAsync, or several properties at once with GetBatchAsync, and writes back with
 * SaveAsync. The three Invalidate methods remove records at widening scope: one property of a
 * content item, a whole content item, or a whole language. GetCachedGuidsAsync checks which of a
 * list of content items already has at least one cached entry for a language.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OptiLanguageMaster.Core.Models;

namespace OptiLanguageMaster.Core.Interfaces;

/// <summary>
/// Records go in and come out as TranslationMemoryRecord objects. Reads take the key parts as
/// separate arguments: content GUID, property name, target language, source text hash and provider
/// ID.
/// </summary>
public interface ITranslationMemoryStore
{
    /// <summary>
    /// Prepares the storage for cache records. It has the same shape as the other stores' schema
    /// calls: only a cancellation token, and no result.
    /// </summary>
    Task EnsureSchemaAsync(CancellationToken ct = default);

    /// <summary>
    /// Returns a cached translation, or null if none exists or the source hash doesn't match.
    /// </summary>
    Task<TranslationMemoryRecord> GetAsync(Guid contentGuid, string propertyName, string targetLanguage, string sourceTextHash, string providerId, CancellationToken ct = default);

    /// <summary>
    /// Inserts or updates a cached translation.
    /// </summary>
    Task SaveAsync(TranslationMemoryRecord record, CancellationToken ct = default);

    /// <summary>
    /// Removes all cached translations for the given content item, property and language.
    /// </summary>
    Task InvalidateAsync(Guid contentGuid, string propertyName, string targetLanguage, CancellationToken ct = default);

    /// <summary>
    /// Removes all cached translations for the given content item and target language.
    /// </summary>
    Task InvalidateForContentAsync(Guid contentGuid, string targetLanguage, CancellationToken ct = default);

    /// <summary>
    /// Removes all cached translations for a target language (e.g. after glossary change).
    /// </summary>
    Task InvalidateForLanguageAsync(string targetLanguage, CancellationToken ct = default);

    /// <summary>
    /// Returns which content GUIDs from the list already have at least one cached translation for the given language.
    /// </summary>
    Task<IReadOnlySet<Guid>> GetCachedGuidsAsync(string targetLanguage, IReadOnlyList<Guid> contentGuids, CancellationToken ct = default);

    /// <summary>
    /// Batch-loads cached translations for a content item and target language.
    /// </summary>
    Task<IReadOnlyDictionary<string, TranslationMemoryRecord>> GetBatchAsync(Guid contentGuid, string targetLanguage, string providerId, IReadOnlyList<(string propertyName, string sourceTextHash)> keys, CancellationToken ct = default);
}

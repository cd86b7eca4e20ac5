using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OptiLanguageMaster.Core.Models;

namespace OptiLanguageMaster.Core.Interfaces;

/// <summary>
/// Provides content tree traversal and translation status queries for the dashboard.
/// </summary>
public interface ITranslationContentTreeService
{
    /// <summary>
    /// Returns root-level pages that have translatable block properties,
    /// along with their translation status for each target language.
    /// </summary>
    Task<IReadOnlyList<TranslationTreeNode>> GetRootPagesAsync(string sourceLanguage, CancellationToken ct = default);

    /// <summary>
    /// Returns child pages nested under the given page that have translatable block properties.
    /// </summary>
    Task<IReadOnlyList<TranslationTreeNode>> GetChildPagesAsync(ContentIdentifier page, string sourceLanguage, CancellationToken ct = default);

    /// <summary>
    /// Returns block items on a page that have translatable properties.
    /// </summary>
    Task<IReadOnlyList<TranslationTreeNode>> GetPageBlocksAsync(ContentIdentifier page, string sourceLanguage, CancellationToken ct = default);

    /// <summary>
    /// Checks translation status for a set of content items against a target language.
    /// Returns true for each item that has a non-empty translation in the target language.
    /// </summary>
    Task<IReadOnlyDictionary<ContentIdentifier, bool>> GetTranslationStatusAsync(
        IReadOnlyList<ContentIdentifier> identifiers, string targetLanguage, CancellationToken ct = default);
}

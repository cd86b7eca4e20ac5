using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace OptiLanguageMaster.Core.Interfaces;

/// <summary>
/// Creates or updates a language variant of content with translated property values.
/// </summary>
public interface ITranslationWriter
{
    /// <summary>
    /// Writes translated properties to a target-language variant of the source content item.
    /// </summary>
    /// <param name="contentId">Source content item's ID.</param>
    /// <param name="targetLanguage">Language code for the target variant.</param>
    /// <param name="translatedProperties">Map of property name → translated value.</param>
    /// <param name="publishState">How the written variant is saved or published.</param>
    /// <param name="savedBy">Identity to record as the author of the change, or null.</param>
    Task WriteTranslationAsync(
        int contentId,
        string targetLanguage,
        IReadOnlyDictionary<string, string> translatedProperties,
        string publishState,
        CancellationToken ct = default,
        string savedBy = null);
}

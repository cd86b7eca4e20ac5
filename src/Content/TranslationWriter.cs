/*
 * Writes translated property values into a content item's language variant, creating the variant
 * when the language has none, and stamps its publish state and saver. The work is synchronous.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ContentHost;
using OptiLanguageMaster.Core.Interfaces;

namespace OptiLanguageMaster.Core.Content;

public class TranslationWriter(ContentRepository repository) : ITranslationWriter
{
    public Task WriteTranslationAsync(int contentId, string targetLanguage, IReadOnlyDictionary<string, string> translatedProperties, string publishState, CancellationToken ct = default, string savedBy = null)
    {
        var variants = repository.Get(contentId).Variants;
        var variant = variants.GetValueOrDefault(targetLanguage) ?? (variants[targetLanguage] = new());
        // Only the given properties are overwritten; other values already in the variant stay.
        foreach (var (name, value) in translatedProperties)
            variant.Values[name] = value;
        (variant.PublishState, variant.SavedBy) = (publishState, savedBy);
        return Task.CompletedTask;
    }
}

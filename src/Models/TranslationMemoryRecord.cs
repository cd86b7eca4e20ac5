/*
 * One cached translation, keyed by content, property and language. A lookup returns it only when
 * SourceTextHash and ProviderId both match.
 */
using System;

namespace OptiLanguageMaster.Core.Models;

public class TranslationMemoryRecord
{
    public Guid ContentGuid { get; set; }
    public string PropertyName { get; set; }
    public string TargetLanguage { get; set; }
    public string SourceTextHash { get; set; }
    public string ProviderId { get; set; }
    public string TranslatedText { get; set; }
}

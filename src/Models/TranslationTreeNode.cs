/*
 * Tree entry whose TranslationStatus maps each non-source language to a translated flag.
 */
using System.Collections.Generic;

namespace OptiLanguageMaster.Core.Models;

public record TranslationTreeNode(ContentIdentifier Content, string Name, IReadOnlyDictionary<string, bool> TranslationStatus);

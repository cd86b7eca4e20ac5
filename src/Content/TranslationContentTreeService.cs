/*
 * Builds the content tree used to pick what to translate: pages that directly hold translatable
 * blocks, those blocks, and a translated flag for each language. Everything is computed
 * synchronously from the repository and returned as completed tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ContentHost;
using OptiLanguageMaster.Core.Interfaces;
using OptiLanguageMaster.Core.Models;

namespace OptiLanguageMaster.Core.Content;

public class TranslationContentTreeService(ContentRepository repository) : ITranslationContentTreeService
{
    public Task<IReadOnlyList<TranslationTreeNode>> GetRootPagesAsync(string sourceLanguage, CancellationToken ct = default) => Nodes(Pages(0), sourceLanguage);

    public Task<IReadOnlyList<TranslationTreeNode>> GetChildPagesAsync(ContentIdentifier page, string sourceLanguage, CancellationToken ct = default) => Nodes(Pages(page.Id), sourceLanguage);

    public Task<IReadOnlyList<TranslationTreeNode>> GetPageBlocksAsync(ContentIdentifier page, string sourceLanguage, CancellationToken ct = default) => Nodes(Blocks(page.Id), sourceLanguage);

    public Task<IReadOnlyDictionary<ContentIdentifier, bool>> GetTranslationStatusAsync(IReadOnlyList<ContentIdentifier> identifiers, string targetLanguage, CancellationToken ct = default) =>
        Task.FromResult<IReadOnlyDictionary<ContentIdentifier, bool>>(identifiers.Distinct().ToDictionary(i => i, i => IsTranslated(repository.Get(i.Id), targetLanguage)));

    /// <summary>
    /// Flags cover every repository language except the source and are fixed at call time. With en,
    /// de and fr and source en, the keys are de and fr.
    /// </summary>
    private Task<IReadOnlyList<TranslationTreeNode>> Nodes(IEnumerable<ContentItem> items, string sourceLanguage) =>
        Task.FromResult<IReadOnlyList<TranslationTreeNode>>(items.Select(i => new TranslationTreeNode(new(i.Id, i.Guid), i.Name,
            repository.Languages.Where(l => l != sourceLanguage).ToDictionary(l => l, l => IsTranslated(i, l)))).ToList());

    private IEnumerable<ContentItem> Pages(int parentId) => repository.GetChildren(parentId).Where(c => c.IsPage && Blocks(c.Id).Any());

    private IEnumerable<ContentItem> Blocks(int pageId) => repository.GetChildren(pageId).Where(c => !c.IsPage && c.TranslatableProperties.Count > 0);

    /// <summary>
    /// A page counts as translated when all its direct blocks are, so blocks under child pages are
    /// ignored and a page with no blocks gives true. A block counts when any translatable property
    /// has a non-empty value in that language.
    /// </summary>
    private bool IsTranslated(ContentItem item, string language) => item.IsPage
        ? Blocks(item.Id).All(b => IsTranslated(b, language))
        : item.TranslatableProperties.Any(p => !string.IsNullOrEmpty(item.Variants.GetValueOrDefault(language)?.Values.GetValueOrDefault(p)));
}

/*
 * Checks the tree filters and the writer. Root page 1 contains page 3, which holds block 4, and
 * writing German for block 4 fills its variant.
 */
using ContentHost;
using OptiLanguageMaster.Core.Content;

public class ContentTests
{
    [Fact]
    public async Task TreeStatusAndWriter()
    {
        var repo = new ContentRepository { Languages = { "en", "de" } };
        foreach (var (id, parentId) in new[] { (1, 0), (2, 1), (3, 1), (4, 3), (5, 0) })
            repo.Add(new() { Id = id, ParentId = parentId, IsPage = id % 2 == 1, TranslatableProperties = { "T" } });
        var tree = new TranslationContentTreeService(repo);
        var root = Assert.Single(await tree.GetRootPagesAsync("en"));
        var block = Assert.Single(await tree.GetPageBlocksAsync(Assert.Single(await tree.GetChildPagesAsync(root.Content, "en")).Content, "en"));
        await new TranslationWriter(repo).WriteTranslationAsync(4, "de", new Dictionary<string, string> { ["T"] = "x" }, "Published", savedBy: "ann");
        var variant = repo.Get(4).Variants["de"];
        // The root stays false in both results. Its node status was taken before the write, and
        // page 1 checks only its own untranslated block 2, while block 4 turns true.
        Assert.Equal("[de, False] True False Published ann", $"{string.Concat(root.TranslationStatus)} {string.Join(" ", (await tree.GetTranslationStatusAsync([block.Content, root.Content], "de")).Values)} {variant.PublishState} {variant.SavedBy}");
    }
}

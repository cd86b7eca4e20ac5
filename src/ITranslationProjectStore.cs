/*
 * Declares storage for translation projects, each a group of items that point at content by
 * integer ID. A project is created together with its first items and yields a Guid. Later calls
 * read, add, remove or count its items, mark it complete, or delete it with its items. The two
 * content-ID queries let a caller see which content is already in a project before adding it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OptiLanguageMaster.Core.Models;

namespace OptiLanguageMaster.Core.Interfaces;

/// <summary>
/// Projects are addressed by Guid, while the content inside their items is addressed by int.
/// </summary>
public interface ITranslationProjectStore
{
    Task EnsureSchemaAsync(CancellationToken ct = default);

    /// <summary>
    /// Returns every project at once, with no filter or paging.
    /// </summary>
    Task<IReadOnlyList<TranslationProject>> GetAllAsync(CancellationToken ct = default);

    /// <summary>
    /// Fetches one project; its items are fetched separately with GetItemsAsync.
    /// </summary>
    Task<TranslationProject> GetAsync(Guid id, CancellationToken ct = default);

    /// <summary>
    /// Lists a project's items by the project's Guid, whereas RemoveItemAsync takes the item's own
    /// ID.
    /// </summary>
    Task<IReadOnlyList<ProjectItem>> GetItemsAsync(Guid projectId, CancellationToken ct = default);

    /// <summary>
    /// Creates a project and its items. Returns the new project ID.
    /// </summary>
    Task<Guid> CreateAsync(TranslationProject project, IReadOnlyList<ProjectItem> items, CancellationToken ct = default);

    /// <summary>
    /// Adds new items to an existing project.
    /// </summary>
    Task AddItemsAsync(Guid projectId, IReadOnlyList<ProjectItem> items, CancellationToken ct = default);

    /// <summary>
    /// Removes a single item from a project by item ID.
    /// </summary>
    Task RemoveItemAsync(Guid itemId, CancellationToken ct = default);

    /// <summary>
    /// Returns the count of items in a project.
    /// </summary>
    Task<int> GetProjectItemCountAsync(Guid projectId, CancellationToken ct = default);

    /// <summary>
    /// Marks a project complete by its ID. This call is separate from DeleteAsync, which removes
    /// the project together with its items.
    /// </summary>
    Task CompleteAsync(Guid projectId, CancellationToken ct = default);

    /// <summary>
    /// Deletes a project and all its items.
    /// </summary>
    Task DeleteAsync(Guid projectId, CancellationToken ct = default);

    /// <summary>
    /// Returns content IDs that have already been committed to a project (for dedup checking).
    /// </summary>
    Task<IReadOnlySet<int>> GetMemberContentIdsAsync(Guid projectId, CancellationToken ct = default);

    /// <summary>
    /// Returns project items matching specific content IDs (for dedup checking against specific targets).
    /// </summary>
    Task<IReadOnlyList<ProjectItem>> GetItemsByContentIdsAsync(Guid projectId, IReadOnlyList<int> contentIds, CancellationToken ct = default);
}

// Stand-in for the CMS that hosts the add-on: an in-memory content tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContentHost;

public class ContentRepository
{
    private readonly Dictionary<int, ContentItem> _items = new();

    public List<string> Languages { get; } = new();

    public void Add(ContentItem item) => _items.Add(item.Id, item);

    public ContentItem Get(int id) => _items[id];

    public IEnumerable<ContentItem> GetChildren(int id) => _items.Values.Where(i => i.ParentId == id);
}

public class ContentItem
{
    public int Id { get; set; }
    public Guid Guid { get; set; } = Guid.NewGuid();
    public int ParentId { get; set; }
    public string Name { get; set; }
    public bool IsPage { get; set; }
    public List<string> TranslatableProperties { get; } = new();
    public Dictionary<string, ContentVariant> Variants { get; } = new();
}

public class ContentVariant
{
    public Dictionary<string, string> Values { get; } = new();
    public string PublishState { get; set; }
    public string SavedBy { get; set; }
}

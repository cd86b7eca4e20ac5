/*
 * A named group of content; the store sets Id, Created and IsCompleted.
 */
using System;

namespace OptiLanguageMaster.Core.Models;

public class TranslationProject
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public DateTime Created { get; set; }
    public bool IsCompleted { get; set; }
}

/*
 * Link between a project and a content id; the store assigns Id and ProjectId.
 */
using System;

namespace OptiLanguageMaster.Core.Models;

public class ProjectItem
{
    public Guid Id { get; set; }
    public Guid ProjectId { get; set; }
    public int ContentId { get; set; }
}

/*
 * One content item within a job. The store sets Id, JobId and Created at creation, and later
 * updates Status, provider and error detail.
 */
using System;
using OptiLanguageMaster.Core.Enums;

namespace OptiLanguageMaster.Core.Models;

public class TranslationJobItem
{
    public Guid Id { get; set; }
    public Guid JobId { get; set; }
    public int ContentId { get; set; }
    public TranslationItemStatus Status { get; set; }
    public string ActualProviderId { get; set; }
    public string ErrorDetail { get; set; }
    public DateTime Created { get; set; }
}

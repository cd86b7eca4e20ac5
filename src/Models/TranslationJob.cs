/*
 * Job row mapped by column name. The store assigns Id and Created, and each of its increment calls
 * raises one of the three counters by one.
 */
using System;
using OptiLanguageMaster.Core.Enums;

namespace OptiLanguageMaster.Core.Models;

public class TranslationJob
{
    public Guid Id { get; set; }
    public string TargetLanguage { get; set; }
    public TranslationJobStatus Status { get; set; }
    public string HangfireJobId { get; set; }
    public int CompletedCount { get; set; }
    public int FailedCount { get; set; }
    public int CachedCount { get; set; }
    public DateTime Created { get; set; }
}

/*
 * Job query filter: a null Status matches all jobs, and Page counts from 1.
 */
using OptiLanguageMaster.Core.Enums;

namespace OptiLanguageMaster.Core.Models;

public record JobFilter(TranslationJobStatus? Status = null, int Page = 1, int PageSize = 20);

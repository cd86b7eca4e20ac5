/*
 * Outcome of one job item; Dapper stores it as its integer value.
 */
namespace OptiLanguageMaster.Core.Enums;

public enum TranslationItemStatus { Pending, Completed, Failed, Cached }

/*
 * Lifecycle state of a whole job; new jobs default to Pending.
 */
namespace OptiLanguageMaster.Core.Enums;

public enum TranslationJobStatus { Pending, Running, Completed, Failed }

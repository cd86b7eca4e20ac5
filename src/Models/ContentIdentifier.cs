/*
 * Identifies content by repository id and Guid; as a record, it compares by both.
 */
using System;

namespace OptiLanguageMaster.Core.Models;

public record ContentIdentifier(int Id, Guid Guid);

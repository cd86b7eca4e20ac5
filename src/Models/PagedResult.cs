/*
 * One page of items plus the total count of every matching row.
 */
using System.Collections.Generic;

namespace OptiLanguageMaster.Core.Models;

public record PagedResult<T>(IReadOnlyList<T> Items, int TotalCount);

/*
 * Ties a filter to a property path, a comparison kind and a comparable reference value.
 */
using System;

namespace MultOptionDataFilter.Filtering
{
    public interface IValueFilter<T> : IFilter where T : IComparable
    {
        FilterType FilterType { get; set; }
        string PropertyPath { get; set; }
        T ReferenceValue { get; set; }
    }
}

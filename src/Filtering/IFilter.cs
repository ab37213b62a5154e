/*
 * Describes a predicate over objects that combines with others through And, Or and Not and raises
 * an event when its properties change.
 */
using System;

namespace MultOptionDataFilter.Filtering
{
    public interface IFilter
    {
        event EventHandler<FilterModifiedEventArgs> FilterPropertyChanged;

        bool IsActive { get; set; }
        IFilter And(IFilter other);
        bool IsSatisfiedBy(object candidate);
        IFilter Not();
        IFilter Or(IFilter other); 
    }
}

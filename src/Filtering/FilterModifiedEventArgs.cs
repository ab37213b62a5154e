/*
 * Carries one filter change: the filter that raised it, which property moved from which old value
 * to which new one, and whether it was the IsActive toggle.
 */
using System;

namespace MultOptionDataFilter.Filtering
{
    public class FilterModifiedEventArgs : EventArgs
    {
        public FilterModifiedEventArgs(IFilter filter, bool isActiveChanged, string propertyName, object oldValue, object newValue)
        {
            Filter = filter;
            // BaseFilter passes true for IsActive changes and false for changes reported by
            // subclasses.
            IsActiveChanged = isActiveChanged;
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public IFilter Filter { get; private set; }

        public bool IsActiveChanged { get; private set; }

        public object NewValue { get; private set; }

        public object OldValue { get; private set; }

        public string PropertyName { get; private set; }
    }
}

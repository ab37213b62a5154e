using System.Runtime.CompilerServices;
using Telerik.Windows.Data;

namespace MultOptionDataFilter.ViewModel
{
    /// <summary>
    /// Keeps one dirty value per descriptor: the value an editor stored on it last. The table
    /// holds the descriptors weakly, so it keeps none alive.
    /// </summary>
    public static class FilterDescriptorExtensions
    {
        private static readonly ConditionalWeakTable<FilterDescriptor, StrongBox<object>> _dirtyValues =
            new ConditionalWeakTable<FilterDescriptor, StrongBox<object>>();

        public static void SetDirtyValue(this FilterDescriptor descriptor, object value)
        {
            _dirtyValues.GetValue(descriptor, d => new StrongBox<object>()).Value = value;
        }

        /// <summary>
        /// Gives back the value that SetDirtyValue stored last; false while nothing was stored.
        /// </summary>
        public static bool TryGetDirtyValue(this FilterDescriptor descriptor, out object value)
        {
            StrongBox<object> box;
            value = _dirtyValues.TryGetValue(descriptor, out box) ? box.Value : null;
            return box != null;
        }
    }
}

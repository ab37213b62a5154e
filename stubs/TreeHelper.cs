// Stand-in for Telerik UI for WPF's TreeHelper: the ancestor look-up only.
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public static class TreeHelper
    {
        /// <summary>
        /// Walks up the visual tree from element and returns the nearest ancestor of type T, or
        /// null when there is none.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element) where T : class
        {
            var parent = VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);

            return parent as T;
        }
    }
}

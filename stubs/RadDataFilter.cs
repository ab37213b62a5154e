// Stand-in for Telerik UI for WPF's RadDataFilter: a plain items control that hosts the filter editors.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Hosts filter editors, as items or through an item template; the editors find it as their
    /// ancestor and read its DataContext.
    /// </summary>
    public class RadDataFilter : ItemsControl
    {
    }
}

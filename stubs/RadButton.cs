// Stand-in for Telerik UI for WPF's RadButton: a plain WPF button.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A button; it keeps the look of the WPF Button.
    /// </summary>
    public class RadButton : Button
    {
    }
}

// Stand-in for Telerik UI for WPF's FilterDescriptor: the project calls no member of its own.
namespace Telerik.Windows.Data
{
    /// <summary>
    /// Describes the filter of one member.
    /// </summary>
    public class FilterDescriptor
    {
    }
}

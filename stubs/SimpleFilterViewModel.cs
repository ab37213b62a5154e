// Stand-in for Telerik UI for WPF's SimpleFilterViewModel: the filtered member, its type and a descriptor.
using System;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.Data.DataFilter
{
    /// <summary>
    /// One filtered member: its name (a dotted path), its type and a descriptor of its own.
    /// </summary>
    public class SimpleFilterViewModel
    {
        public SimpleFilterViewModel(string member, Type memberType)
        {
            Member = member;
            MemberType = memberType;
            Descriptor = new FilterDescriptor();
        }

        public FilterDescriptor Descriptor { get; private set; }
        public string Member { get; private set; }
        public Type MemberType { get; private set; }
    }
}

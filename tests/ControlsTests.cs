using System.Collections.Generic;
using MultOptionDataFilter.Controls;
using Xunit;

namespace MultOptionDataFilter.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void AnOptionReportsRealCheckChangesWithItsValue()
        {
            var option = new FilterOptionSelecteable(3, true, "three");
            var changes = new List<FilterOptionCheckedChangedEventArgs>();
            option.IsCheckedChanged += (s, e) => changes.Add(e);

            option.IsChecked = true;
            option.IsChecked = false;

            var change = Assert.Single(changes);
            Assert.False(change.IsChecked);
            Assert.Equal(3, change.Value);
        }
    }
}

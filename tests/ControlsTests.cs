/*
 * Checks that an option raises IsCheckedChanged only when its checked state really changes,
 * carrying the new state and its value. Also checks that the assembly's embedded string resources
 * hold a non-empty text for each listed name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Resources;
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

            // Only one event results, from setting false, so the option was already checked when
            // created and setting true raised nothing.
            option.IsChecked = true;
            option.IsChecked = false;

            var change = Assert.Single(changes);
            Assert.False(change.IsChecked);
            Assert.Equal(3, change.Value);
        }

        [Fact]
        public void TheAssemblyHoldsEveryStatusTextAndLabel()
        {
            var assembly = typeof(FilterOptionSelecteable).Assembly;
            var strings = new Dictionary<string, string>();
            // The stream name is the namespace plus the resource name as written here; another
            // name gives a null stream and the reader throws.
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("MultOptionDataFilter.Controls.StringResoources.resources")))
                foreach (DictionaryEntry entry in reader)
                    strings.Add((string)entry.Key, entry.Value as string);

            // Indexing the dictionary throws for an absent name, so a missing entry fails the test
            // just as an empty one does.
            foreach (var name in new[] { "MultiOptionFilterEmptyDefaultText", "MultiOptionFilterOneItemSelectedText", "MultiOptionFilterMultipeSelectedText", "SelectAllValuesLabel", "UnselectAllValuesLabel", "ValuesFilterWatermak" })
                Assert.False(string.IsNullOrEmpty(strings[name]), name);
        }
    }
}

/*
 * Checks ValueFilter, NumericValueFilter and StringFilter against a Candidate. The cases cover
 * reading a dotted property path, comparing by FilterType, falling back to the default for a
 * missing or null step, refusing text modes on non-string filters, and passing everything while
 * inactive. Candidate is also the object filtered in the combination tests.
 */
using System;
using MultOptionDataFilter.Filtering;
using Xunit;

namespace MultOptionDataFilter.Tests
{
    /// <summary>
    /// Holds an int, a double, a string and a nested Candidate, so one instance covers value types,
    /// reference types and dotted paths.
    /// </summary>
    public class Candidate
    {
        public int Number { get; set; }
        public double Amount { get; set; }
        public string Name { get; set; }
        public Candidate Inner { get; set; }
    }

    public class ValueFilterTests
    {
        /// <summary>
        /// The outer values 5, 2.5 and "red car" are what the expected results below are worked
        /// from; Inner has Name "Inner" and Number 0.
        /// </summary>
        private static readonly Candidate Item = new Candidate { Number = 5, Amount = 2.5, Name = "red car", Inner = new Candidate { Name = "Inner" } };

        [Fact]
        public void TestsTheValueAtADottedPathAgainstTheReferenceValue()
        {
            // Inner.Name walks to Item.Inner and then to its Name, which gives "Inner".
            Assert.True(new ValueFilter<string>("Inner.Name", FilterType.Equals, "Inner").IsSatisfiedBy(Item));
            Assert.False(new ValueFilter<string>("Inner.Name", FilterType.Equals, "Other").IsSatisfiedBy(Item));
        }

        // Mono can't decode InlineData of this assembly's enums once the assembly carries WPF's
        // ThemeInfo, so the cases are listed here rather than as theory data.
        [Fact]
        public void ComparesByFilterType()
        {
            // Each line compares Item.Number, which is 5, with the reference: 5 >= 5 holds, 5 > 5
            // fails and 5 < 6 holds. IsNull fails because 5 is not the int default, 0.
            Assert.True(Number(FilterType.HigherOrEqualsThan, 5));
            Assert.False(Number(FilterType.HigherThan, 5));
            Assert.True(Number(FilterType.LowerOrEqualsThan, 5));
            Assert.True(Number(FilterType.LowerThan, 6));
            Assert.False(Number(FilterType.LowerThan, 5));
            Assert.False(Number(FilterType.NotEquals, 5));
            Assert.False(Number(FilterType.IsNull, 5));
        }

        private static bool Number(FilterType filterType, int reference)
        {
            return new ValueFilter<int>("Number", filterType, reference).IsSatisfiedBy(Item);
        }

        [Fact]
        public void IsNullTakesTheDefaultOfAValueTypeAndNullOfAClass()
        {
            // A new Candidate has Number 0 and Name null, each the default of its type, so IsNull
            // holds. NotEquals against a null Name fails rather than passing.
            Assert.True(new ValueFilter<int>("Number", FilterType.IsNull).IsSatisfiedBy(new Candidate()));
            Assert.True(new ValueFilter<string>("Name", FilterType.IsNull).IsSatisfiedBy(new Candidate()));
            Assert.False(new ValueFilter<string>("Name", FilterType.NotEquals, "x").IsSatisfiedBy(new Candidate()));
        }

        [Fact]
        public void AMissingPropertyOrANullStepGivesTheDefault()
        {
            // Candidate has no property named Missing, so the value read is int's default 0 and
            // IsNull holds; a null Inner ends the path the same way.
            Assert.True(new ValueFilter<int>("Missing", FilterType.IsNull).IsSatisfiedBy(Item));
            Assert.True(new ValueFilter<string>("Inner.Name", FilterType.IsNull).IsSatisfiedBy(new Candidate()));
        }

        [Fact]
        public void ATextModeOnANonStringFilterThrows()
        {
            // Contains is a text comparison, which an int filter refuses with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new ValueFilter<int>("Number", FilterType.Contains, 5).IsSatisfiedBy(Item));
        }

        [Fact]
        public void AnInactiveFilterLetsEveryCandidateThrough()
        {
            var filter = new ValueFilter<int>("Number", FilterType.Equals, 7) { IsActive = false };
            Assert.True(filter.IsSatisfiedBy(Item));
        }

        [Fact]
        public void NumericFilterComparesAnyNumberAsDecimalAndCountsNullAsZero()
        {
            // Amount 2.5 and Number 5 are both compared as decimals, so the reference needs no
            // matching type, and a null Name counts as 0.
            Assert.True(new NumericValueFilter("Amount", FilterType.HigherThan, 2m).IsSatisfiedBy(Item));
            Assert.True(new NumericValueFilter("Number", FilterType.Equals, 5m).IsSatisfiedBy(Item));
            Assert.True(new NumericValueFilter("Name", FilterType.Equals, 0m).IsSatisfiedBy(new Candidate()));

            // Set through the IComparable interface, the int 5 is accepted as the reference and
            // still equals Number.
            IValueFilter<IComparable> filter = new NumericValueFilter("Number", FilterType.Equals);
            filter.ReferenceValue = 5;
            Assert.True(filter.IsSatisfiedBy(Item));
        }

        [Fact]
        public void StringFilterMatchesTextOrdinallyAndWordByWord()
        {
            // Matching is case-sensitive, so "Car" fails. With SplitinWords each word of the
            // reference must be found: "car red" passes, while "car blue" fails on "blue".
            // StarsWith "red" holds and EndsWith "red" does not.
            Assert.True(Name(FilterType.Contains, "car"));
            Assert.False(Name(FilterType.Contains, "Car"));
            Assert.True(Name(FilterType.Contains, "car red"));
            Assert.False(Name(FilterType.Contains, "car blue"));
            Assert.True(Name(FilterType.StarsWith, "red"));
            Assert.False(Name(FilterType.EndsWith, "red"));
            Assert.True(Name(FilterType.Equals, "red car"));
        }

        private static bool Name(FilterType filterType, string reference)
        {
            return new StringFilter("Name", filterType, reference) { SplitinWords = true }.IsSatisfiedBy(Item);
        }

        [Fact]
        public void StringFilterWithoutReferenceGivesTheConfiguredResult()
        {
            // With an empty or null reference, the fourth argument alone decides the result.
            Assert.True(new StringFilter("Name", FilterType.Contains, "", true).IsSatisfiedBy(Item));
            Assert.False(new StringFilter("Name", FilterType.Contains, null, false).IsSatisfiedBy(Item));
        }

        [Fact]
        public void StringFilterSearchesOtherValuesAsText()
        {
            // Number 5 is matched as the text "5".
            Assert.True(new StringFilter("Number", FilterType.Equals, "5").IsSatisfiedBy(Item));

            IValueFilter<IComparable> filter = new StringFilter("Name", FilterType.Contains, "car", true);
            // A StringFilter drops a non-string reference set through the interface and leaves it
            // null.
            filter.ReferenceValue = 5;
            Assert.Null(filter.ReferenceValue);
        }
    }
}

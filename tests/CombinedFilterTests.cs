/*
 * Checks how filters combine through And, Or and Not. Also checks that a combination switched to
 * inactive passes every candidate, and that a combination reads its parts each time it tests, so
 * later changes to a part count. Finally checks which setter changes raise FilterPropertyChanged
 * and which raise PropertyChanged.
 */
using System.Collections.Generic;
using MultOptionDataFilter.Filtering;
using Xunit;

namespace MultOptionDataFilter.Tests
{
    public class CombinedFilterTests
    {
        private static readonly Candidate Item = new Candidate { Number = 5, Name = "red car" };

        private static IFilter Number(int value)
        {
            return new ValueFilter<int>("Number", FilterType.Equals, value);
        }

        [Fact]
        public void CombinesFiltersWithAndOrAndNot()
        {
            // Item has Number 5, so Number(5) holds and Number(6).Not() holds, which makes the And
            // true. An Or needs only one side to hold.
            Assert.True(Number(5).And(Number(6).Not()).IsSatisfiedBy(Item));
            Assert.False(Number(5).And(Number(6)).IsSatisfiedBy(Item));
            Assert.True(Number(6).Or(Number(5)).IsSatisfiedBy(Item));
            Assert.False(Number(6).Or(Number(7)).IsSatisfiedBy(Item));
        }

        [Fact]
        public void AnInactiveCombinationLetsEveryCandidateThrough()
        {
            var and = Number(6).And(Number(7));
            var or = Number(6).Or(Number(7));
            var not = Number(5).Not();
            // While active, each of these three combinations would reject Item; with IsActive off,
            // each passes it anyway.
            and.IsActive = or.IsActive = not.IsActive = false;

            Assert.True(and.IsSatisfiedBy(Item));
            Assert.True(or.IsSatisfiedBy(Item));
            Assert.True(not.IsSatisfiedBy(Item));
        }

        [Fact]
        public void ACombinationFollowsLaterChangesOfItsFilters()
        {
            var first = new ValueFilter<int>("Number", FilterType.Equals, 6);
            var and = first.And(Number(5));
            Assert.False(and.IsSatisfiedBy(Item));

            // The And that was built earlier sees the new reference value of first, so it now
            // passes Item.
            first.ReferenceValue = 5;
            Assert.True(and.IsSatisfiedBy(Item));
        }

        [Fact]
        public void RaisesFilterPropertyChangedOnRealChangesOnly()
        {
            var filter = new StringFilter("Name", FilterType.Contains, "car");
            var changes = new List<FilterModifiedEventArgs>();
            var notified = new List<string>();
            filter.FilterPropertyChanged += (s, e) => changes.Add(e);
            filter.PropertyChanged += (s, e) => notified.Add(e.PropertyName);

            // Setting values the filter already holds raises no FilterPropertyChanged.
            filter.IsActive = true;
            filter.ReferenceValue = "car";
            Assert.Empty(changes);

            filter.IsActive = false;
            filter.ReferenceValue = "red";
            filter.ReferenceValue = null;
            filter.FilterType = FilterType.EndsWith;

            // Only the IsActive change reports IsActiveChanged. PropertyChanged fires for the two
            // ReferenceValue changes only, and not for IsActive or FilterType.
            Assert.Equal(new[] { "IsActive", "ReferenceValue", "ReferenceValue", "FilterType" }, changes.ConvertAll(e => e.PropertyName));
            Assert.Equal(new[] { true, false, false, false }, changes.ConvertAll(e => e.IsActiveChanged));
            // OldValue is the value before the change, and Filter is the filter that changed.
            Assert.Equal("car", changes[1].OldValue);
            Assert.Same(filter, changes[1].Filter);
            Assert.Equal(new[] { "ReferenceValue", "ReferenceValue" }, notified);
        }

        [Fact]
        public void ACombinationRaisesFilterPropertyChangedWhenAPartIsReplaced()
        {
            var and = new AndFilter(Number(5), Number(6));
            var changes = new List<string>();
            and.FilterPropertyChanged += (s, e) => changes.Add(e.PropertyName);

            // Replacing Second is reported, but a property change inside First is not passed up
            // through the combination.
            and.Second = Number(5);
            ((ValueFilter<int>)and.First).ReferenceValue = 7;

            Assert.Equal(new[] { "Second" }, changes);
        }
    }
}

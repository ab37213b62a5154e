/*
 * Checks the Predicate And and Or helpers that build the view's filter, and the store that keeps
 * one dirty value per descriptor.
 */
using System;
using System.Collections.Generic;
using MultOptionDataFilter.ViewModel;
using Telerik.Windows.Data;
using Xunit;

namespace MultOptionDataFilter.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void CombinesPredicatesAndTreatsANullOneAsAbsent()
        {
            Predicate<int> positive = i => i > 0;
            Predicate<int> even = i => i % 2 == 0;

            // 2 is positive and even, and 3 is not even. -2 passes the Or through even, and -3
            // fails both.
            Assert.True(positive.And(even)(2));
            Assert.False(positive.And(even)(3));
            Assert.True(positive.Or(even)(-2));
            Assert.False(positive.Or(even)(-3));
            // A null side counts as absent: the other predicate comes back as the same instance,
            // and two nulls give null.
            Assert.Same(even, ((Predicate<int>)null).And(even));
            Assert.Same(positive, positive.Or(null));
            Assert.Null(((Predicate<int>)null).Or(null));
        }

        [Fact]
        public void CombinedPredicatesShortCircuit()
        {
            var calls = new List<string>();
            Predicate<int> first = i => { calls.Add("first"); return i > 0; };
            Predicate<int> second = i => { calls.Add("second"); return true; };

            // -1 fails first, so And never calls second; 1 passes first, so Or never calls second
            // either.
            first.And(second)(-1);
            first.Or(second)(1);

            Assert.Equal(new[] { "first", "first" }, calls);
        }

        [Fact]
        public void KeepsOneDirtyValuePerDescriptor()
        {
            var descriptor = new FilterDescriptor();
            var other = new FilterDescriptor();
            object value;

            // Before anything is stored, TryGetDirtyValue returns false and sets value to null.
            Assert.False(descriptor.TryGetDirtyValue(out value));
            Assert.Null(value);

            descriptor.SetDirtyValue("first");
            // The second store replaces the first, and a different descriptor still finds nothing.
            descriptor.SetDirtyValue("second");

            Assert.True(descriptor.TryGetDirtyValue(out value));
            Assert.Equal("second", value);
            Assert.False(other.TryGetDirtyValue(out value));
        }
    }
}

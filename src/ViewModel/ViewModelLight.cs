/*
 * Supplies predicate combinators and a sample item type whose properties raise change
 * notifications only on real changes. And and Or treat a null predicate as absent, returning the
 * other side unchanged, so a filter can be built up from a null starting value.
 */
using System;
using Telerik.Windows.Controls;

namespace MultOptionDataFilter.ViewModel
{
    public static class PredicateExtensions
    {
        /// <summary>
        /// null.And(p) returns p itself, and if both are null the result is null. Otherwise the
        /// second predicate runs only when the first passes.
        /// </summary>
        public static Predicate<T> And<T>(this Predicate<T> first, Predicate<T> second)
        {
            if (first == null)
                return second;

            if (second == null)
                return first;

            return c => first(c) && second(c);
        }

        public static Predicate<T> Or<T>(this Predicate<T> first, Predicate<T> second)
        {
            if (first == null)
                return second;

            if (second == null)
                return first;

            // Short-circuits: the second predicate runs only when the first returns false.
            return c => first(c) || second(c);
        }
    }
    public class ViewModelItem : ViewModelBase
    {
        private int _property1;
        private string _property2;
        private ItemType _itemType;

        public ViewModelItem(int property1, string property2, ItemType itemType)
        {
            Property1 = property1;
            Property2 = property2;
            ItemType = itemType;
        }

        /// <summary>
        /// Each setter compares first, so assigning an equal value raises no PropertyChanged.
        /// </summary>
        public int Property1 { get { return _property1; } set { if (_property1 != value) { _property1 = value; OnPropertyChanged("Property1"); } } }
        public string Property2 { get { return _property2; } set { if (_property2 != value) { _property2 = value; OnPropertyChanged("Property2"); } } }
        public ItemType ItemType { get { return _itemType; } set { if (_itemType != value) { _itemType = value; OnPropertyChanged("ItemType"); } } }
    }

}

/*
 * Builds twelve sample items and three member filters, and turns the options checked for each
 * member into one predicate on the items' default collection view. The checked options are read
 * back as each member descriptor's dirty value; within a member they are ORed as equality tests,
 * and the members are ANDed. The command then assigns that predicate as the view's filter,
 * replacing whatever filter the view had before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using MultOptionDataFilter.Contracts;
using MultOptionDataFilter.Controls;
using MultOptionDataFilter.Filtering;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.DataFilter;

namespace MultOptionDataFilter.ViewModel
{
    /// <summary>
    /// The main window's view model: the sample items, one SimpleFilterViewModel per filtered
    /// member, and the command that filters the items' default view by the checked options.
    /// </summary>
    public class MainViewModel : IMultiOptionFilterSource
    {
        private readonly ObservableCollection<ViewModelItem> _source;

        public MainViewModel()
        {
            _source = new ObservableCollection<ViewModelItem>
                          {
                              new ViewModelItem(10, "Red", ItemType.Type1),
                              new ViewModelItem(20, "Green", ItemType.Type2),
                              new ViewModelItem(30, "Blue", ItemType.Type3),
                              new ViewModelItem(10, "Yellow", ItemType.Type4),
                              new ViewModelItem(20, "Red", ItemType.Type1),
                              new ViewModelItem(30, "Green", ItemType.Type2),
                              new ViewModelItem(10, "Blue", ItemType.Type3),
                              new ViewModelItem(20, "Yellow", ItemType.Type4),
                              new ViewModelItem(30, "Red", ItemType.Type2),
                              new ViewModelItem(10, "Green", ItemType.Type1),
                              new ViewModelItem(20, "Blue", ItemType.Type4),
                              new ViewModelItem(30, "Yellow", ItemType.Type3)
                          };
            // Each Member string is the path that ValueFilter reads on an item in UpdateFilter, so
            // it must name a member of ViewModelItem.
            Filters = new ObservableCollection<SimpleFilterViewModel>
                          {
                              new SimpleFilterViewModel("ItemType", typeof(ItemType)),
                              new SimpleFilterViewModel("Property2", typeof(string)),
                              new SimpleFilterViewModel("Property1", typeof(int))
                          };
            MultiOptionFilterChangedCommand = new DelegateCommand(UpdateFilter);
        }

        /// <summary>
        /// Source returns the ObservableCollection itself, so GetDefaultView(Source) in
        /// UpdateFilter gives the same default view that a binding to Source shows.
        /// </summary>
        public IEnumerable Source
        {
            get { return _source; }
        }

        public ICommand MultiOptionFilterChangedCommand { get; private set; }

        public ObservableCollection<SimpleFilterViewModel> Filters { get; private set; }

        /// <summary>
        /// An item passes a member when its value equals one of the options checked for that
        /// member, and must pass every member that has a checked option; a member with none
        /// filters nothing.
        /// </summary>
        private void UpdateFilter(object parameter)
        {
            // This starts null. A member with no stored dirty value adds nothing, and if no member
            // has one the view's Filter becomes null, which shows every item.
            Predicate<object> filter = null;
            foreach (var member in Filters)
            {
                object dirtyValue;
                if (!member.Descriptor.TryGetDirtyValue(out dirtyValue))
                    continue;

                Predicate<object> memberFilter = null;
                // The dirty value must be a List<FilterOptionSelecteable>, or the cast throws, and
                // each option's Value must be IComparable. Options of one member are ORed, each an
                // equality test on that member.
                foreach (var option in (List<FilterOptionSelecteable>)dirtyValue)
                    memberFilter = memberFilter.Or(new ValueFilter<IComparable>(member.Member, FilterType.Equals, (IComparable)option.Value).IsSatisfiedBy);

                // Example: with options A and B checked on member m1 and C on m2, the result is
                // (m1 == A || m1 == B) && m2 == C.
                filter = filter.And(memberFilter);
            }

            // Setting Filter makes the view test every item again. It replaces any earlier
            // predicate and does not add to it.
            CollectionViewSource.GetDefaultView(Source).Filter = filter;
        }
    }
}

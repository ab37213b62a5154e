/*
 * Drives a text search over a bound collection. For each property path it keeps a StringFilter
 * that shares the reference text, the filter type and the empty-text flag, ORs these filters into
 * one predicate and applies that predicate to a collection view. Changing the text, type, flag or
 * path list pushes the new setting into every StringFilter and then calls UpdateFilter, which
 * refreshes the view, recounts the visible items and republishes the predicate through Filter and
 * FilterChanged. The view is created when Source is set, and SearchStarted and SearchClean bracket
 * a search as the text becomes non-empty and then empty again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Telerik.Windows.Controls;
using System.Windows.Data;
using System.Collections.Specialized;

namespace MultOptionDataFilter.Filtering
{
    public class SemanticSearcher : INotifyPropertyChanged
    {
        #region Fields
        
        /// <summary>
        /// Holds one StringFilter per entry of PropertyPaths; UpdateProperties rebuilds the whole
        /// list whenever the paths change.
        /// </summary>
        private readonly List<StringFilter> _filters;
        private bool _active;
        /// <summary>
        /// Holds the last predicate published through Filter; null applied to the view leaves every
        /// item visible.
        /// </summary>
        private Predicate<object> _filter;

        private bool _filterResultWhenReferenceValueIsNull;
        private FilterType _filterType;
        private int _itemsCount;
        private ObservableCollection<string> _propertyPaths;
        private string _referenceValue;
        private CollectionViewSource _view;
        private ICollectionView _currentView;
        private IEnumerable _source;

        #endregion

        public SemanticSearcher()
        {
            // Lists the offered search modes; Contains is also the starting type, and StringFilter
            // handles Equals through its base class's ordinal string equality.
            AvailableFilterTypes = new List<FilterType>(new[] { FilterType.StarsWith, FilterType.EndsWith, FilterType.Equals, FilterType.Contains });
            _filterType = FilterType.Contains;

            CleanSearchCommand = new DelegateCommand(CleanSearch);

            _filters = new List<StringFilter>();
        }

        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    OnPropertyChanged("Active");

                    if (ActiveChanged != null)
                        ActiveChanged(this, EventArgs.Empty);
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Properties
        
        /// <summary>
        /// Gets the command that clears the search.
        /// </summary>
        /// <value>The clean search command.</value>
        public DelegateCommand CleanSearchCommand { get; private set; }

        /// <summary>
        /// Gets or sets the reference value.
        /// </summary>
        /// <value>The reference value.</value>
        public string ReferenceValue
        {
            get { return _referenceValue; }
            set
            {
                if (_referenceValue != value)
                {
                    // Checked before the assignment, so SearchStarted fires when the text leaves
                    // null or empty, e.g. from "" to "a", but not from "a" to "ab".
                    if (string.IsNullOrEmpty(_referenceValue))
                        if (SearchStarted != null)
                            SearchStarted(this, EventArgs.Empty);

                    _referenceValue = value;
                    OnPropertyChanged("ReferenceValue");

                    // Every StringFilter gets the same text before UpdateFilter combines them, so
                    // the text is searched on all paths.
                    foreach (var filter in _filters)
                        filter.ReferenceValue = value;

                    UpdateFilter();

                    // Raised after UpdateFilter, so handlers see the view already reflecting the
                    // empty text.
                    if (string.IsNullOrEmpty(value))
                        if (SearchClean != null)
                            SearchClean(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the available filter types.
        /// </summary>
        /// <value>The available filter types.</value>
        public List<FilterType> AvailableFilterTypes { get; private set; }

        /// <summary>
        /// Gets or sets the property paths.
        /// </summary>
        /// <value>The property paths.</value>
        public ObservableCollection<string> PropertyPaths
        {
            get { return _propertyPaths; }
            set
            {
                if (_propertyPaths != value)
                {
                    if (_propertyPaths != null)
                        _propertyPaths.CollectionChanged -= OnPropertyPathsChanged;

                    _propertyPaths = value;

                    if (_propertyPaths != null)
                        _propertyPaths.CollectionChanged += OnPropertyPathsChanged;

                    OnPropertyChanged("PropertyPaths");

                    // Rebuilds the StringFilters for the new paths; a null collection leaves none.
                    UpdateProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <value>The view.</value>
        public ICollectionView View
        {
            get { return _currentView; }
            set
            {
                if (_currentView != value)
                {
                    _currentView = value;
                    OnPropertyChanged("View");
                }
            }
        }

        public FilterType FilterType
        {
            get { return _filterType; }
            set
            {
                if (_filterType != value)
                {
                    _filterType = value;

                    OnPropertyChanged("FilterType");

                    foreach (var filter in _filters)
                        filter.FilterType = value;

                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// When true, empty search text shows every item; when false, each StringFilter rejects
        /// every item while the text is empty.
        /// </summary>
        public bool FilterResultWhenReferenceValueIsNull
        {
            get { return _filterResultWhenReferenceValueIsNull; }
            set
            {
                if (_filterResultWhenReferenceValueIsNull != value)
                {
                    _filterResultWhenReferenceValueIsNull = value;
                    OnPropertyChanged("FilterResultWhenReferenceValueIsNull");

                    foreach (var filter in _filters)
                        filter.FilterResultWhenReferenceIsNull = value;

                    UpdateFilter();
                }
            }
        }

        public int ItemsCount
        {
            get { return _itemsCount; }
            set
            {
                if (_itemsCount != value)
                {
                    _itemsCount = value;
                    OnPropertyChanged("ItemsCount");
                }
            }
        }

        public IEnumerable Source
        {
            get { return _source; }
            set
            {
                if (_source != value)
                {
                    _source = value;

                    OnPropertyChanged("Source");

                    // A fresh CollectionViewSource per source gives a new view; the current
                    // predicate reaches it only on the next UpdateFilter call, which a change of
                    // text, type, flag or paths triggers.
                    _view = new CollectionViewSource();
                    _view.Source = _source;
                    View = _view.View;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [update view on filter change].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [update view on filter change]; otherwise, <c>false</c>.
        /// </value>
        public bool UpdateViewOnFilterChange
        {
            get { return _updateViewOnFilterChange; }
            set { _updateViewOnFilterChange = value; }
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public Predicate<object> Filter
        {
            get { return _filter; }
            set
            {
                // No equality check here: every assignment raises PropertyChanged and
                // FilterChanged, even from null to null.
                _filter = value;
                OnPropertyChanged("Filter");

                OnFilterChanged();
            }
        }

        #endregion

        #region Methods

        private void CleanSearch(object parameter)
        {
            ReferenceValue = null;
        }

        private void UpdateFilter()
        {
            // Stays null when the flag is set and the text is empty, or when there are no paths; a
            // null predicate leaves the view unfiltered.
            Predicate<object> filter = null;

            if (FilterResultWhenReferenceValueIsNull && string.IsNullOrEmpty(_referenceValue))
            {
                filter = null;
            }
            else if (_filters.Count > 0)
            {
                // Folds the filters into a left-nested OR chain: paths A, B and C become Or(Or(A,
                // B), C), so an item matches when any of its paths matches.
                IFilter tempFilter = _filters[0];

                for (int i = 1; i < _filters.Count; i++)
                    tempFilter = tempFilter.Or(_filters[i]);

                filter = o => tempFilter.IsSatisfiedBy(o);
            }

            // When UpdateViewOnFilterChange is false the view is left untouched, but the predicate
            // is still published through Filter for the caller to apply.
            if (View != null && UpdateViewOnFilterChange)
            {
                // DeferRefresh batches the change so the view refreshes once, when the using block
                // disposes it.
                using (View.DeferRefresh())
                {
                    View.Filter = filter;
                }
                // An empty view counts 0; otherwise the count comes from moving to the last item:
                // with 7 items passing, the last one sits at position 6, giving 7, and the view's
                // current item stays on that last entry.
                if (View.IsEmpty)
                    ItemsCount = 0;
                else if(View.MoveCurrentToLast())
                {
                    ItemsCount = View.CurrentPosition + 1;
                }
            }

            // Published after the view update, so FilterChanged handlers see the view and
            // ItemsCount already refreshed.
            Filter = filter;

        }

        private void UpdateProperties()
        {
            // Discards the old filters rather than comparing them, so any add, remove or move in
            // PropertyPaths costs a full rebuild.
            _filters.Clear();

            // New filters copy the current type, text and flag, and SplitinWords lets multi-word
            // text match words found apart.
            if (PropertyPaths != null)
                foreach (string path in PropertyPaths)
                    _filters.Add(new StringFilter(path, FilterType, ReferenceValue) { SplitinWords = true, FilterResultWhenReferenceIsNull = FilterResultWhenReferenceValueIsNull });

            UpdateFilter();
        }

        private void OnPropertyPathsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateProperties();
        }

        #endregion

        /// <summary>
        /// Occurs when [active changed].
        /// </summary>
        public event EventHandler ActiveChanged;

        /// <summary>
        /// Occurs when [search clean].
        /// </summary>
        public event EventHandler SearchClean;

        /// <summary>
        /// Occurs when [search started].
        /// </summary>
        public event EventHandler SearchStarted;

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Defaults to true, so assigning Source is enough for searches to filter the view.
        /// </summary>
        private bool _updateViewOnFilterChange = true;

        /// <summary>
        /// Occurs when [filter changed].
        /// </summary>
        public event EventHandler FilterChanged;

        /// <summary>
        /// Raises the <see cref="E:FilterChanged"/> event.
        /// </summary>
        protected virtual void OnFilterChanged()
        {
            if (FilterChanged != null)
                FilterChanged(this, EventArgs.Empty);
        }
    }
}

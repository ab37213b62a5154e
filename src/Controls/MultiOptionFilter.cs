/*
 * Shows a list of distinct values for one filter row as check boxes. It turns the checked ones
 * into the filter descriptor's dirty value and runs a command so the filter is reapplied.
 * OnApplyTemplate finds the ancestor RadDataFilter, takes the command and Source from its data
 * context, and hooks Loaded. Options cannot be built until OnLoaded has captured the row's
 * SimpleFilterViewModel; before that, LoadOptions returns at once. OnLoaded rebuilds the options,
 * restores checks from the stored dirty value, and only then attaches the per-option handlers.
 * After that, each check change or select/unselect-all click rewrites the stored list and the
 * status text.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Collections.Specialized;
using System.Reflection;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using MultOptionDataFilter.Contracts;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.DataFilter;
using Telerik.Windows.Data;
using MultOptionDataFilter.Filtering;
using MultOptionDataFilter.ViewModel;

namespace MultOptionDataFilter.Controls
{
    public class MultiOptionFilter : Control
    {
        private const string PART_SELECT_UNSELECT_ALL_BUTTON = "PART_SelectUnselectAllButton";

        #region Dependency Properties



        public static readonly DependencyProperty StatusTextProperty =
            DependencyProperty.Register("StatusText", typeof(string), typeof(MultiOptionFilter), new PropertyMetadata(StringResoources.MultiOptionFilterEmptyDefaultText));

        public static readonly DependencyProperty SelectUnselectAllValuesLabelProperty =
            DependencyProperty.Register("SelectUnselectAllValuesLabel", typeof(string), typeof(MultiOptionFilter), new PropertyMetadata(StringResoources.SelectAllValuesLabel));

        public static readonly DependencyProperty SemanticSearcherProperty =
            DependencyProperty.Register("SemanticSearcher", typeof(SemanticSearcher), typeof(MultiOptionFilter), new PropertyMetadata(null));

        /// <summary>
        /// Starts collapsed; LoadOptions shows the search box only when the option count exceeds
        /// ItemsToShowSearcher.
        /// </summary>
        public static readonly DependencyProperty SearcherVisibilityProperty =
         DependencyProperty.Register("SearcherVisibility", typeof(Visibility), typeof(MultiOptionFilter), new PropertyMetadata(Visibility.Collapsed));

        public ICommand FilterChangedCommand
        {
            get { return (ICommand)GetValue(FilterChangedCommandProperty); }
            set { SetValue(FilterChangedCommandProperty, value); }
        }

        public static readonly DependencyProperty FilterChangedCommandProperty =
            DependencyProperty.Register("FilterChangedCommand", typeof(ICommand), typeof(MultiOptionFilter), new PropertyMetadata(null));

        public object FilterChangedCommandParameter
        {
            get { return GetValue(FilterChangedCommandParameterProperty); }
            set { SetValue(FilterChangedCommandParameterProperty, value); }
        }

        public static readonly DependencyProperty FilterChangedCommandParameterProperty =
            DependencyProperty.Register("FilterChangedCommandParameter", typeof(object), typeof(MultiOptionFilter), new PropertyMetadata(null));

        public IEnumerable Source
        {
            get { return (IEnumerable)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(IEnumerable), typeof(MultiOptionFilter), new PropertyMetadata(null, OnSourceChanged));

        public ObservableCollection<FilterOptionSelecteable> OptionsView
        {
            get { return GetValue(OptionsViewProperty) as ObservableCollection<FilterOptionSelecteable>; }
            set { SetValue(OptionsViewProperty, value); }
        }

        public static readonly DependencyProperty OptionsViewProperty =
            DependencyProperty.Register("OptionsView", typeof(ObservableCollection<FilterOptionSelecteable>), typeof(MultiOptionFilter), new PropertyMetadata(null));

        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }

        public string SelectUnselectAllValuesLabel
        {
            get { return (string)GetValue(SelectUnselectAllValuesLabelProperty); }
            set { SetValue(SelectUnselectAllValuesLabelProperty, value); }
        }

        public SemanticSearcher SemanticSearcher
        {
            get { return (SemanticSearcher)GetValue(SemanticSearcherProperty); }
            set { SetValue(SemanticSearcherProperty, value); }
        }

        public System.Windows.Visibility SearcherVisibility
        {
            get { return (System.Windows.Visibility)GetValue(SearcherVisibilityProperty); }
            set { SetValue(SearcherVisibilityProperty, value); }
        }

        /// <summary>
        /// Default 15: with 16 options the search box is shown, with 15 it stays collapsed.
        /// </summary>
        public static readonly DependencyProperty ItemsToShowSearcherProperty = 
            DependencyProperty.Register("ItemsToShowSearcher", typeof(int), typeof(MultiOptionFilter), new PropertyMetadata(15));

        public int ItemsToShowSearcher
        {
            get { return (int)GetValue(ItemsToShowSearcherProperty); }
            set { SetValue(ItemsToShowSearcherProperty, value); }
        }

        #endregion

        public MultiOptionFilter()
        {
            DefaultStyleKey = typeof(MultiOptionFilter);
            OptionsView = new ObservableCollection<FilterOptionSelecteable>();
            _currentOptions = new System.Collections.Generic.Dictionary<object, int>();
            _currentItemsValue = new System.Collections.Generic.Dictionary<object, object>();
            // The searcher filters the same OptionsView instance on each option's DisplayValue, so
            // LoadOptions must clear this collection rather than replace it.
            this.SemanticSearcher = new SemanticSearcher
                                        {
                                            Source = OptionsView,
                                            PropertyPaths = new ObservableCollection<string> { "DisplayValue" },
                                            FilterResultWhenReferenceValueIsNull = true
                                        };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Assumes the control sits inside a RadDataFilter whose DataContext implements
            // IMultiOptionFilterSource; otherwise a null is dereferenced and this throws.
            var filterSource = TreeHelper.FindAncestor<RadDataFilter>(this).DataContext as IMultiOptionFilterSource;

            FilterChangedCommand = filterSource.MultiOptionFilterChangedCommand;
            Source = filterSource.Source;
            // Any change to the bound collection rebuilds the option list as loading does, so the
            // stored check marks come back with their handlers. The weak handler is replaced, not
            // added again, when the template is reapplied, and it does not keep the control alive.
            if (Source is INotifyCollectionChanged)
            {
                CollectionChangedEventManager.RemoveHandler(Source as INotifyCollectionChanged, OnSourceCollectionChanged);
                CollectionChangedEventManager.AddHandler(Source as INotifyCollectionChanged, OnSourceCollectionChanged);
            }

            Loaded -= OnLoaded;
            Loaded += OnLoaded;

            _selectUnselectAll = GetTemplateChild(PART_SELECT_UNSELECT_ALL_BUTTON) as RadButton;
            if (_selectUnselectAll != null)
                _selectUnselectAll.Click += (s, e) => ToggleSelection();
        }

        /// <summary>
        /// If no option is checked, all are checked; otherwise all are unchecked. For example, with
        /// three options and one checked, all three end unchecked.
        /// </summary>
        private void ToggleSelection()
        {
            // While the flag is set, OptionCheckedChanged skips its per-option update, so the
            // filter is rebuilt and the command run once instead of once per option.
            _togglingSelection = true;
            var checkAll = OptionsView.Where(x => x.IsChecked).FirstOrDefault() == null;
            foreach (var o in OptionsView)
                o.IsChecked = checkAll;

            UpdateFilter();
            _togglingSelection = false;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Before the control has loaded, LoadOptions would do nothing either.
            if (_simpleFilterViewModel != null)
                OnLoaded(this, null);
        }

        /// <summary>
        /// Fires whenever Source is assigned, including from OnApplyTemplate. This rebuild happens
        /// before OnLoaded, so LoadOptions does nothing if the view model is not yet known.
        /// </summary>
        private static void OnSourceChanged(DependencyObject owner, DependencyPropertyChangedEventArgs e)
        {
            var sender = owner as MultiOptionFilter;
            if (sender != null)
                sender.LoadOptions();
        }

        #region Data Handling
        /// <summary>
        /// Maps each distinct option value to the number of source items that carry it; it also
        /// detects duplicates while loading.
        /// </summary>
        protected readonly System.Collections.Generic.Dictionary<object, int> _currentOptions;
        protected readonly System.Collections.Generic.Dictionary<object, object> _currentItemsValue;

        private SimpleFilterViewModel _simpleFilterViewModel;
        private RadButton _selectUnselectAll;
        private bool _togglingSelection;

        /// <summary>
        /// Expects the DataContext to be a SimpleFilterViewModel; Descriptor is used without a null
        /// check.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_simpleFilterViewModel == null)
                _simpleFilterViewModel = this.DataContext as SimpleFilterViewModel;

            object dirtyValue;
            System.Collections.Generic.List<FilterOptionSelecteable> storedOptions = null;
            // The dirty value is the list that UpdateFilter stored, so checks survive a reload of
            // the control or its source.
            if (_simpleFilterViewModel.Descriptor.TryGetDirtyValue(out dirtyValue))
                storedOptions = dirtyValue as System.Collections.Generic.List<FilterOptionSelecteable>;

            LoadOptions();

            // Detaching first means that restoring the stored checks below does not call
            // UpdateFilter and write the same list back.
            foreach (var item in OptionsView)
            {
                item.IsCheckedChanged -= OptionCheckedChanged;
            }
            if (storedOptions != null)
                foreach (var option in storedOptions)
                    if (option.IsChecked)
                    {
                        // Matching is by Value.Equals, because the stored options are copies and
                        // not the OptionsView objects. LoadOptions keeps values distinct, so at
                        // most one option matches.
                        var filterOption = OptionsView.Where(o => o.Value.Equals(option.Value)).SingleOrDefault();
                        if (filterOption != null)
                            filterOption.IsChecked = true;
                    }

            foreach (var item in OptionsView)
            {
                item.IsCheckedChanged += OptionCheckedChanged;
            }

            this.UpdateStatusText();
        }

        private void OptionCheckedChanged(object sender, FilterOptionCheckedChangedEventArgs e)
        {
            if (_simpleFilterViewModel != null && !_togglingSelection)
                UpdateFilter();
        }

        /// <summary>
        /// Stores new FilterOptionSelecteable copies of only the checked options. The descriptor's
        /// list therefore holds no handlers and does not change when OptionsView is later cleared.
        /// </summary>
        private void UpdateFilter()
        {
            var options = new System.Collections.Generic.List<FilterOptionSelecteable>();
            foreach (var option in OptionsView)
                if (option.IsChecked)
                    options.Add(new FilterOptionSelecteable(option.Value, option.IsChecked, option.DisplayValue));

            _simpleFilterViewModel.Descriptor.SetDirtyValue(options);
            // The command runs only if one was supplied and CanExecute accepts the current
            // parameter; the dirty value is set either way.
            if (FilterChangedCommand != null)
                if (this.FilterChangedCommand.CanExecute(FilterChangedCommandParameter))
                    FilterChangedCommand.Execute(FilterChangedCommandParameter);

            this.UpdateStatusText();
        }

        private void UpdateStatusText()
        {
            var count = OptionsView.Where(o => o.IsChecked).Count();
            // For a count of 4, the text becomes "4 " followed by the multiple-selection text.
            switch (count)
            {
                case 0:
                    StatusText = StringResoources.MultiOptionFilterEmptyDefaultText;
                    break;
                case 1:
                    StatusText = StringResoources.MultiOptionFilterOneItemSelectedText;
                    break;
                default:
                    StatusText = string.Format("{0} {1}", count, StringResoources.MultiOptionFilterMultipeSelectedText);
                    break;
            }

            // Matches ToggleSelection: any check present means the button will unselect all.
            SelectUnselectAllValuesLabel = count > 0 ? StringResoources.UnselectAllValuesLabel : StringResoources.SelectAllValuesLabel;
        }

        /// <summary>
        /// Rebuilds OptionsView from scratch. Every option starts unchecked, and the searcher,
        /// counts and stored item values are reset.
        /// </summary>
        private void LoadOptions()
        {
            if (_simpleFilterViewModel == null) return;

            this.OptionsView.Clear();
            this.SemanticSearcher.CleanSearchCommand.Execute(null);
            this._currentItemsValue.Clear();
            this._currentOptions.Clear();

            if (this._simpleFilterViewModel.MemberType != null && this._simpleFilterViewModel.MemberType.IsEnum)
            {
                // Enum members are listed from the type's public static fields, in declaration
                // order, whether or not any source item uses them.
                var fields = this._simpleFilterViewModel.MemberType.GetFields(BindingFlags.Static | BindingFlags.Public);
                foreach (var field in fields)
                {
                    object[] displayAttribute = field.GetCustomAttributes(typeof(DisplayAttribute), false);
                    // Uses the DisplayAttribute short name when present; otherwise it uses the
                    // field name.
                    string displayValue = displayAttribute != null && displayAttribute.Length > 0 ? (displayAttribute[0] as DisplayAttribute).GetShortName() : field.Name;

                    var enumValue = Enum.Parse(this._simpleFilterViewModel.MemberType, field.Name, false);
                    // Fields that share a value give one option, under the first field's name.
                    if (this._currentOptions.ContainsKey(enumValue))
                        continue;
                    this._currentOptions.Add(enumValue, 1);
                    this.OptionsView.Add(new FilterOptionSelecteable(enumValue, false, displayValue));
                }
            }
            else if (Source != null)
            {
                // For the item values A, B, A, this yields two options, A and B, with counts A=2
                // and B=1. Items whose value is null, or fails to resolve, give no option.
                foreach (var item in Source)
                {
                    object propertyOwner;
                    var propertyValue = GetPropertyValue(item, out propertyOwner);
                    if (propertyValue != null && !_currentOptions.ContainsKey(propertyValue))
                    {
                        _currentOptions.Add(propertyValue, 1);
                        this.OptionsView.Add(new FilterOptionSelecteable(propertyValue, false, propertyValue));
                    }
                    else if (propertyValue != null)
                        _currentOptions[propertyValue]++;
                }
            }


            SearcherVisibility = OptionsView.Count > ItemsToShowSearcher ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        
        /// <summary>
        /// Follows Member as a dotted path, one property per step. For "Customer.Name", it reads
        /// Customer from the item and then Name from that object, and propertyOwner ends as the
        /// Customer object. An empty Member returns the item itself.
        /// </summary>
        protected virtual object GetPropertyValue(object candidate, out object propertyOwner)
        {
            propertyOwner = candidate;
            try
            {
                if (string.IsNullOrEmpty(this._simpleFilterViewModel.Member))
                    return candidate;

                var properties = this._simpleFilterViewModel.Member.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                var type = candidate.GetType();
                var propertyValue = candidate;
                for (int i = 0; i < properties.Length; i++)
                {
                    var pi = type.GetProperty(properties[i]);
                    propertyOwner = propertyValue;
                    propertyValue = pi.GetValue(propertyValue, null);
                    // The next step is looked up on the declared property type, not on the runtime
                    // type of the value just read.
                    type = pi.PropertyType;
                }

                return propertyValue;
            }
            catch
            {
            }

            // Reached when any step throws, such as a missing property or a null value part-way
            // along the path. The item is then skipped, just like a null value.
            return null;
        }
        #endregion
    }
}

/*
 * Models one value in a multi-choice filter list, together with the text shown for it and whether
 * it is checked, and reports check changes to listeners. IsChecked raises PropertyChanged and then
 * IsCheckedChanged only when the state really changes, and the event arguments carry both the new
 * state and the option's Value. The constructors that take isChecked write the field directly, so
 * building an already-checked option raises no events.
 */
using System;
using Telerik.Windows.Controls;

namespace MultOptionDataFilter.Controls
{
    public class FilterOptionCheckedChangedEventArgs : EventArgs
    {
        public FilterOptionCheckedChangedEventArgs(bool isChecked, object value)
        {
            this.IsChecked = isChecked;
            this.Value = value;
        }

        public bool IsChecked { get; private set; }
        public object Value { get; private set; }
    }
    /// <summary>
    /// Value and DisplayValue are separate so that a raw value can be matched while different text
    /// is shown.
    /// </summary>
    public class FilterOptionSelecteable : ViewModelBase
    {
        private bool _isChecked;

        public FilterOptionSelecteable(object value)
        {
            Value = value;
            // Unless a later constructor overrides it, the shown text is the raw value itself.
            DisplayValue = value;
        }

        public FilterOptionSelecteable(object value, bool isChecked)
            :this(value)
        {
            // Writes the field, not the property, so construction never fires IsCheckedChanged.
            _isChecked = isChecked;
        }
        public FilterOptionSelecteable(object value, bool isChecked, object displayValue)
            : this(value, isChecked)
        {
            DisplayValue = displayValue;
        }
        public event EventHandler<FilterOptionCheckedChangedEventArgs> IsCheckedChanged;
        public object DisplayValue { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Setting the same state again is a no-op, so neither event fires.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    this.OnPropertyChanged("IsChecked");
                    OnIsCheckedChanged();
                }
            }
        }
        public object Value { get; set; }

        protected virtual void OnIsCheckedChanged()
        {
            if (IsCheckedChanged != null)
                IsCheckedChanged(this, new FilterOptionCheckedChangedEventArgs(IsChecked, Value));
        }
    }
}

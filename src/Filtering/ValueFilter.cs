/*
 * Evaluates a candidate by reading a value of type T from it, either the candidate itself or the
 * end of a dotted property path, and comparing that value with ReferenceValue according to
 * FilterType. IsSatisfiedBy ties the two steps together and lets everything through while the
 * filter is inactive. Changes to the reference, the type or the path are announced through
 * BaseFilter's FilterPropertyChanged, and ReferenceValue changes also through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace MultOptionDataFilter.Filtering
{
    public class ValueFilter<T> : BaseFilter, IValueFilter<T>, INotifyPropertyChanged where T : IComparable
    {
        #region Fields

        private FilterType _filterType;
        private string _propertyPath;
        private T _referenceValue;

        #endregion

        public ValueFilter()
        {
        }

        public ValueFilter(string propertyPath)
        {
            PropertyPath = propertyPath;
        }

        public ValueFilter(string propertyPath, FilterType filterType) : this(propertyPath)
        {
            FilterType = filterType;
        }

        public ValueFilter(string propertyPath, FilterType filterType, T referenceValue)
            : this(propertyPath, filterType)
        {
            ReferenceValue = referenceValue;
        }

        /// <summary>
        /// Defines an indication to the Validates whether the candidate is valid.
        /// </summary>
        /// <param name="candidate">Object to be tested.</param>
        /// <returns>
        /// true if the specified candidate is satisfy the requeriments of the specification; otherwise, false.
        /// </returns>
        public override bool IsSatisfiedBy(object candidate)
        {
            // Inactive filters skip the property read, so a lookup that would fail never runs.
            if (!IsActive)
                return true;

            return IsSatisfiedByInternal(GetPropertyValue(candidate));
        }

        #region IValueFilter<T> Members

        /// <summary>
        /// Gets or sets the reference value.
        /// </summary>
        /// <value>The reference value.</value>
        public T ReferenceValue
        {
            get { return _referenceValue; }
            set
            {
                // Null is compared here without calling Equals, so a null value does not throw.
                if (IsNullableAndNull(value))
                {
                    // Null replacing null is no change and raises nothing; null replacing a value
                    // does raise.
                    if (!IsNullableAndNull(_referenceValue))
                    {
                        T oldValue = _referenceValue;
                        _referenceValue = value;
                        // Raised twice: FilterPropertyChanged carries the old and new values for
                        // filter listeners, and PropertyChanged serves data binding.
                        OnFilterPropertyChanged("ReferenceValue", oldValue, _referenceValue);

                        OnPropertyChanged("ReferenceValue");
                    }
                }
                else
                {
                    // Value types and non-null references use Equals, so reassigning an equal
                    // value, e.g. 5.0m over 5m, raises nothing.
                    if (!value.Equals(_referenceValue))
                    {
                        T oldValue = _referenceValue;
                        _referenceValue = value;
                        OnFilterPropertyChanged("ReferenceValue", oldValue, _referenceValue);

                        OnPropertyChanged("ReferenceValue");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the filter.
        /// </summary>
        /// <value>The type of the filter.</value>
        public FilterType FilterType
        {
            get { return _filterType; }
            set
            {
                if (_filterType != value)
                {
                    FilterType oldValue = _filterType;
                    _filterType = value;
                    OnFilterPropertyChanged("FilterType", oldValue, _filterType);
                }
            }
        }

        public string PropertyPath
        {
            get { return _propertyPath; }
            set 
            {
                if (_propertyPath != value)
                {
                    string oldPath = _propertyPath;
                    _propertyPath = value;
                    OnFilterPropertyChanged("PropertyPath", oldPath, _propertyPath);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True only for a null reference-type value; always false for value types.
        /// </summary>
        protected bool IsNullableAndNull(T propertyValue)
        {
            return !typeof (T).IsValueType && propertyValue == null;
        }

        public virtual T GetPropertyValue(object candidate)
        {
            try
            {
                // With no path the candidate is cast straight to T; an unboxing cast needs the
                // exact type, so a boxed int fails for T decimal and the catch returns default(T).
                if (string.IsNullOrEmpty(PropertyPath))
                    return (T)candidate;

                // A path such as "Customer.Address.City" becomes three names, each looked up on
                // the declared type of the previous property, not on the runtime type of its
                // value.
                string[] paths = PropertyPath.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                Type t = candidate.GetType();
                object value = candidate;

                for (int i = 0; i < paths.Length; i++)
                {
                    PropertyInfo pi = t.GetProperty(paths[i]);
                    // A missing property leaves pi null, and a null intermediate value makes
                    // GetValue throw; the empty catch turns either into default(T).
                    value = pi.GetValue(value, null);

                    t = pi.PropertyType;
                }

                return (T)value;
            }
            catch
            {

            }

            // default(T) is null for reference types and zero-like for value types, which IsNull
            // then counts as a match.
            return default(T);
        }

        protected virtual bool IsSatisfiedByInternal(T propertyValue)
        {
            switch (FilterType)
            {
                case FilterType.Equals:
                    // A null read value fails every comparison below except IsNull, since calling
                    // Equals or CompareTo on it would throw.
                    return !IsNullableAndNull(propertyValue) && propertyValue.Equals(_referenceValue);
                case FilterType.NotEquals:
                    return !IsNullableAndNull(propertyValue) && !propertyValue.Equals(_referenceValue);
                case FilterType.HigherOrEqualsThan:
                    // Compares against the reference: a value of 8 with a reference of 5 gives a
                    // positive result, so the Higher types pass and the Lower types fail.
                    return !IsNullableAndNull(propertyValue) && propertyValue.CompareTo(_referenceValue) >= 0;
                case FilterType.HigherThan:
                    return !IsNullableAndNull(propertyValue) && propertyValue.CompareTo(ReferenceValue) > 0;
                case FilterType.IsNull:
                    // Reference types test for null, while value types test for their default, so
                    // a decimal 0 counts as null.
                    return typeof (T).IsClass ? propertyValue == null : propertyValue.Equals(default(T));
                case FilterType.LowerOrEqualsThan:
                    return !IsNullableAndNull(propertyValue) && propertyValue.CompareTo(ReferenceValue) <= 0;
                case FilterType.LowerThan:
                    return !IsNullableAndNull(propertyValue) && propertyValue.CompareTo(ReferenceValue) < 0;
                default:
                    // Types not listed above, such as Contains, StarsWith and EndsWith, throw here
                    // unless a subclass like StringFilter handles them first.
                    throw new InvalidOperationException(string.Format("FilterType {0} is not suported for Type {1}", FilterType, typeof(T).FullName));
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

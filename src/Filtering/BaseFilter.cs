/*
 * Forms the root of the filter tree: it holds the IsActive switch, raises FilterPropertyChanged
 * when that switch or a subclass property changes, and builds And, Or and Not nodes around itself.
 * Subclasses supply IsSatisfiedBy and report their own property changes through the protected
 * OnFilterPropertyChanged overload, which marks them as changes other than the IsActive toggle.
 */
using System;

namespace MultOptionDataFilter.Filtering
{
    public abstract class BaseFilter : IFilter
    {
        #region Fields

        /// <summary>
        /// Filters start active, so a new filter evaluates its condition until IsActive is set to
        /// false.
        /// </summary>
        private bool _isActive = true;

        #endregion

        #region Properties

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    bool old = _isActive;
                    _isActive = value;

                    // Raised only on a real change, with isActiveChanged true so listeners can
                    // tell an on/off toggle from an edit of the criteria.
                    OnFilterPropertyChanged(true, "IsActive", old, _isActive);
                }
            }
        }

        #endregion
        #region Methods

        public abstract bool IsSatisfiedBy(object candidate);

        #endregion
        #region IFilter Members


        /// <summary>
        /// Occurs when [filter property changed].
        /// </summary>
        public event EventHandler<FilterModifiedEventArgs> FilterPropertyChanged;

        #region Composite specific

        /// <summary>
        /// Combines the filters with an logical AND.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public IFilter And(IFilter other)
        {
            // Wraps rather than modifies: this filter stays usable on its own and becomes the
            // First child of the new node, as it does for Or.
            return new AndFilter(this, other);
        }

        /// <summary>
        /// Combines the filters with an logical OR.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public IFilter Or(IFilter other)
        {
            return new OrFilter(this, other);
        }

        /// <summary>
        /// Negates the current filter.
        /// </summary>
        /// <returns></returns>
        public IFilter Not()
        {
            return new NotFilter(this);
        }

        #endregion

        #endregion

        private void OnFilterPropertyChanged(bool isActiveChanged, string propertyName, object oldValue, object newValue)
        {
            if (FilterPropertyChanged != null)
                FilterPropertyChanged(this, new FilterModifiedEventArgs(this, isActiveChanged, propertyName, oldValue, newValue));
        }

        /// <summary>
        /// Subclass setters call this; it routes to the private overload with isActiveChanged
        /// false.
        /// </summary>
        protected virtual void OnFilterPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            OnFilterPropertyChanged(false, propertyName, oldValue, newValue);
        }
    }
}

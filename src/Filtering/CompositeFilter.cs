/*
 * Holds the two child filters that AndFilter and OrFilter combine, and reports each replacement of
 * a child through FilterPropertyChanged.
 */
namespace MultOptionDataFilter.Filtering
{
    public abstract class CompositeFilter : BaseFilter
    {
        private IFilter _first;
        private IFilter _second;

        /// <summary>
        /// Assigns through the setters, so the change events fire here too, before any handler can
        /// be attached.
        /// </summary>
        protected CompositeFilter(IFilter first, IFilter second)
        {
            First = first;
            Second = second;
        }

        public IFilter First
        {
            get { return _first; }
            set
            {
                // Compares references, so assigning the same instance again raises no event.
                if (value != _first)
                {
                    IFilter old = _first;
                    _first = value;
                    OnFilterPropertyChanged("First", old, _first);
                }
            }
        }

        public IFilter Second
        {
            get { return _second; }
            set
            {
                if (_second != value)
                {
                    IFilter old = _second;
                    _second = value;
                    OnFilterPropertyChanged("Second", old, _second);
                }
            }
        }
    }
}

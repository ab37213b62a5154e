/*
 * Inverts a single wrapped filter and reports each replacement of that filter through
 * FilterPropertyChanged.
 */
namespace MultOptionDataFilter.Filtering
{
    public class NotFilter : BaseFilter
    {
        private IFilter _filter;

        public NotFilter(IFilter filter)
        {
            Filter = filter;
        }

        public IFilter Filter
        {
            get { return _filter; }
            set
            {
                if (_filter != value)
                {
                    IFilter old = _filter;
                    _filter = value;
                    OnFilterPropertyChanged("Filter", old, _filter);
                }
            }
        }
        public override bool IsSatisfiedBy(object candidate)
        {
            // An inactive NotFilter passes every candidate rather than passing the inner result
            // through; when active, it passes exactly what the inner filter rejects.
            return !IsActive || !Filter.IsSatisfiedBy(candidate);
        }
    }
}

/*
 * Passes a candidate when either wrapped filter passes it, trying Second only if First fails; an
 * inactive instance passes everything.
 */
namespace MultOptionDataFilter.Filtering
{
    public class OrFilter : CompositeFilter
    {
        public OrFilter(IFilter first, IFilter second)
            : base(first, second)
        {

        }

        public override bool IsSatisfiedBy(object candidate)
        {
            return !IsActive || First.IsSatisfiedBy(candidate) || Second.IsSatisfiedBy(candidate);
        }
    }
}

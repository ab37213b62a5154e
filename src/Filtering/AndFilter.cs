/*
 * Passes a candidate only when both wrapped filters pass it, skipping Second once First fails; an
 * inactive instance passes everything.
 */
namespace MultOptionDataFilter.Filtering
{
    public class AndFilter : CompositeFilter
    {
        public AndFilter(IFilter first, IFilter second)
            : base(first, second)
        {
        }

        public override bool IsSatisfiedBy(object candidate)
        {
            if (!IsActive)
                return true;

            return First.IsSatisfiedBy(candidate) && Second.IsSatisfiedBy(candidate);
        }
    }
}

/*
 * Names the comparisons a value filter can request; the enum itself implements none of them.
 */
namespace MultOptionDataFilter.Filtering
{
    public enum FilterType
    {
        HigherOrEqualsThan,
        LowerOrEqualsThan,
        HigherThan,
        LowerThan,
        StarsWith,
        Contains,
        EndsWith,
        Equals,
        NotEquals,
        IsNull
    }
}

/*
 * Declares four item categories with generic names, numbered 0 to 3 by default.
 */
namespace MultOptionDataFilter.ViewModel
{
    public enum ItemType
    {
        Type1,
        Type2,
        Type3, 
        Type4
    }
}

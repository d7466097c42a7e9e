/*
 * Top-level input groups, passed with a subcategory when building input rows.
 */
namespace Common
{
    public enum InputCategory
    {
        Electricity,
        Building,
        Industry,
        Transportation,
    }
}

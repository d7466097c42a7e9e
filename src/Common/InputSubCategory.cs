using System.ComponentModel;

namespace Common
{
    /// <summary>
    /// Every member needs a Description: InputListviewRow shows it as SubCategoryString.
    /// </summary>
    public enum InputSubCategory
    {
        [Description("Electricity")] Electricity,
        [Description("Building")] Building,
        [Description("Industry")] Industry,
        [Description("Transportation")] Transportation,
    }
}

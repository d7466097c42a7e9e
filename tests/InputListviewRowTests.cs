/*
 * Tests InputListviewRow. Enum descriptions should become its display strings. A UI period edit
 * should mark the row changed and raise notifications, while writing an unchanged value raises
 * none. Setting Sector should replace the sector list and Column0.
 */
using System.Collections.Generic;
using Common;
using CommonControl;
using Xunit;

namespace CommonControl.Tests
{
    public class InputListviewRowTests
    {
        static InputListviewRow NewRow() =>
            new InputListviewRow(InputCategory.Electricity, InputSubCategory.Electricity, ParamCategory.Electricity_CapitalCost, "Capital");

        [Fact]
        public void DescriptionsBecomeCategoryStrings()
        {
            var row = NewRow();

            Assert.Equal("Electricity", row.SubCategoryString);
            Assert.Equal("Capital Cost", row.ParamCategoryString);
            Assert.Equal("Capital", row.DisplayName);
        }

        [Fact]
        public void UiEditMarksChangedAndNotifiesOnlyOnRealChange()
        {
            var row = NewRow();
            var raised = new List<string?>();
            row.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            row.Period5UI = 2.5;

            Assert.True(row.IsChanged);
            Assert.Equal(2.5, row.GetDataAsDouble(5));
            // The order matters: IsChanged is raised before Period5UI.
            Assert.Equal(new[] { "IsChanged", "Period5UI" }, raised);

            row.IsChanged = false;
            raised.Clear();
            // The cell already holds 2.5, so nothing changes and no event may fire.
            row.SetData(5, 2.5);

            Assert.False(row.IsChanged);
            Assert.Empty(raised);
        }

        [Fact]
        public void SectorResetsSectors()
        {
            var row = new InputListviewRow(InputCategory.Building, InputSubCategory.Building, "Heating", "Res", "Space", "Boiler", "", "", "");

            row.Sector = "Com";

            Assert.Equal(new[] { "Com" }, row.Sectors);
            // The technology list keeps the constructor's value; only the sectors are replaced.
            Assert.Equal(new[] { "Boiler" }, row.Technologies);
            Assert.Equal("Com", row.Column0);
        }
    }
}

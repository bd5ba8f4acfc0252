using System.Collections.Generic;
using System.Linq;
using Solo.PrinterUI.UIServiceLayer;
using Ssys.Units;
using Xunit;

namespace PrinterUI.Tests
{
    /// <summary>
    /// The English/Metric switch of the control panel (003's UnitSystemInfo and UnitUtil): the
    /// volume labels are re-raised on a switch and volumes are shown in the chosen unit.
    /// </summary>
    public class UnitsTests
    {
        [Fact]
        public void SwitchingToMetricShowsCubicCentimetresAndBackToEnglishCubicInches()
        {
            UnitUtil units = UnitUtil.GetUnits;
            List<string> raised = new List<string>();
            units.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            List<UnitSystemInfo> choices = units.GetDefaultUnitSystemList().ToList();
            Assert.Equal(new[] { UnitSystems.English, UnitSystems.Metric }, choices.Select(c => c.UnitSystem).ToArray());

            choices.Single(c => c.UnitSystem == UnitSystems.Metric).IsChecked = true;
            Assert.Equal(UnitSystems.Metric, units.CurrentUnitSystem);
            Assert.Contains("CurrentUnitSystem", raised);
            Assert.False(choices.Single(c => c.UnitSystem == UnitSystems.English).IsChecked);
            Assert.Equal(163.87064, units.VolumeAmount(10.0), 6);
            Assert.Equal("cubic cm", units.VolumeUnits);

            choices.Single(c => c.UnitSystem == UnitSystems.English).IsChecked = true;
            Assert.Equal(10.0, units.VolumeAmount(10.0), 6);
            Assert.Equal("cubic inches", units.VolumeUnits);
        }
    }
}

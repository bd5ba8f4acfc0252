using System;

namespace Ssys.Units
{
    /// <summary>
    /// Converts values between units of the same quantity.
    /// </summary>
    public class UnitConverter
    {
        public double Convert(double value, Unit fromUnit, Unit toUnit)
        {
            if (fromUnit.Quantity != toUnit.Quantity)
            {
                throw new ArgumentException(string.Format("Cannot convert {0} to {1}", fromUnit.Name, toUnit.Name));
            }
            return value * fromUnit.SizeInBaseUnits / toUnit.SizeInBaseUnits;
        }
    }
}

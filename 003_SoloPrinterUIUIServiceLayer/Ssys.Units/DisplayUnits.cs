using System.Collections.Generic;

namespace Ssys.Units
{
    /// <summary>
    /// The unit each measurement system shows one kind of value in.
    /// </summary>
    public class DisplayUnitCollection : Dictionary<UnitSystems, Unit>
    {
        public void Add(UnitSystems unitSystem, string unitName)
        {
            Add(unitSystem, new Unit(unitName));
        }
    }

    /// <summary>
    /// The display units of each kind of value, keyed by the caller's own enum of value kinds.
    /// </summary>
    public class DisplayUnitTable<TEnum> : Dictionary<TEnum, DisplayUnitCollection>
    {
    }
}

using System;
using System.Collections.Generic;

namespace Ssys.Units
{
    /// <summary>
    /// A unit of measure known by its display name, which gives the unit's quantity and its size
    /// in the quantity's base unit.
    /// </summary>
    public class Unit
    {
        private static readonly Dictionary<string, KeyValuePair<string, double>> knownUnits = new Dictionary<string, KeyValuePair<string, double>>
        {
            // volume, base unit cubic centimetre
            { "cubic inches", new KeyValuePair<string, double>("volume", 16.387064) },
            { "cubic cm", new KeyValuePair<string, double>("volume", 1.0) },
        };

        public string Name { get; private set; }

        internal string Quantity { get; private set; }

        internal double SizeInBaseUnits { get; private set; }

        public Unit(string name)
        {
            Name = name;
            KeyValuePair<string, double> known;
            if (!knownUnits.TryGetValue(name, out known))
            {
                throw new ArgumentException(string.Format("Unknown unit '{0}'", name), "name");
            }
            Quantity = known.Key;
            SizeInBaseUnits = known.Value;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Ssys.Units
{
    /// <summary>
    /// A unit of measure known by its display name. The name is matched against the spellings the
    /// library knows (symbols and written-out names, singular or plural), which give the unit's
    /// quantity and its size in the quantity's base unit.
    /// </summary>
    public class Unit
    {
        private static readonly Dictionary<string, KeyValuePair<string, double>> knownUnits = new Dictionary<string, KeyValuePair<string, double>>(StringComparer.OrdinalIgnoreCase)
        {
            // volume, base unit cubic centimetre
            { "cubic inch", new KeyValuePair<string, double>("volume", 16.387064) },
            { "cu in", new KeyValuePair<string, double>("volume", 16.387064) },
            { "in3", new KeyValuePair<string, double>("volume", 16.387064) },
            { "in³", new KeyValuePair<string, double>("volume", 16.387064) },
            { "cubic cm", new KeyValuePair<string, double>("volume", 1.0) },
            { "cubic centimeter", new KeyValuePair<string, double>("volume", 1.0) },
            { "cubic centimetre", new KeyValuePair<string, double>("volume", 1.0) },
            { "cm3", new KeyValuePair<string, double>("volume", 1.0) },
            { "cm³", new KeyValuePair<string, double>("volume", 1.0) },
            { "cc", new KeyValuePair<string, double>("volume", 1.0) },
            { "ml", new KeyValuePair<string, double>("volume", 1.0) },
        };

        public string Name { get; private set; }

        internal string Quantity { get; private set; }

        internal double SizeInBaseUnits { get; private set; }

        public Unit(string name)
        {
            Name = name;
            KeyValuePair<string, double> known;
            if (!knownUnits.TryGetValue(Normalize(name), out known))
            {
                throw new ArgumentException(string.Format("Unknown unit '{0}'", name), "name");
            }
            Quantity = known.Key;
            SizeInBaseUnits = known.Value;
        }

        private static string Normalize(string name)
        {
            string n = (name ?? "").Trim().TrimEnd('.').ToLowerInvariant();
            if (n.EndsWith("inches"))
            {
                n = n.Substring(0, n.Length - 2);
            }
            else if (n.EndsWith("s") && !n.EndsWith("cc"))
            {
                n = n.Substring(0, n.Length - 1);
            }
            return n;
        }
    }
}

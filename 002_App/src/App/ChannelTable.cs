/*
 * Maps the public instance fields of a struct type onto 4-byte slots of one byte array, so a block
 * read from the device can be read and written channel by channel, by name or by position. The
 * field list and the name index are built once per T and shared by every table of that T. Each
 * instance holds only its own bytes and a lock object, so Load, GetValue, SetValue and ToBytes on
 * one table never interleave. ChannelValue carries a channel's raw 32 bits with the field's type,
 * and its casts convert the number by value rather than reinterpreting the bits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace App
{
    /// <summary>
    /// A firmware block (VLCW or VLIW) seen as a table of 32-bit channels, one per public field of
    /// T, in declaration order. Values are kept as the raw little-endian bytes of the block.
    /// </summary>
    public sealed class ChannelTable<T> where T : struct
    {
        private static readonly FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
        /// <summary>
        /// Static initializers run in textual order, so fields is filled before BuildIndices reads
        /// it; placing this line above fields would hand BuildIndices a null array.
        /// </summary>
        private static readonly Dictionary<string, int> indices = BuildIndices();
        private readonly byte[] data;
        private readonly object syncRoot = new object();

        public ChannelTable()
        {
            // Four bytes per channel: a T with three fields gives 12 bytes, and channel 2 starts
            // at byte 8.
            data = new byte[fields.Length * 4];
        }

        private static Dictionary<string, int> BuildIndices()
        {
            // Ordinal comparison makes lookups case-sensitive: a field named Speed is not found as
            // speed.
            Dictionary<string, int> result = new Dictionary<string, int>(StringComparer.Ordinal);
            for (int i = 0; i < fields.Length; ++i)
            {
                result[fields[i].Name] = i;
            }
            return result;
        }

        public int Count
        {
            get { return fields.Length; }
        }

        public int __n01ba4719c80b6fe911b091a7
        {
            get { return Count; }
        }

        /// <summary>
        /// The channel's position, or -1 when T has no field of that name.
        /// </summary>
        public int IndexOf(string name)
        {
            int index;
            return (name != null && indices.TryGetValue(name, out index)) ? index : -1;
        }

        public int __nca358758f6d27e6cf4527293(string name)
        {
            return IndexOf(name);
        }

        public void Load(byte[] block)
        {
            lock (syncRoot)
            {
                // Copies only as much as both arrays hold: a shorter block leaves the later
                // channels with their previous bytes, and the extra bytes of a longer block are
                // ignored.
                Buffer.BlockCopy(block, 0, data, 0, Math.Min(block.Length, data.Length));
            }
        }

        public ChannelValue GetValue(string name)
        {
            int index = IndexOf(name);
            if (index < 0)
            {
                // An unknown or null name throws, with the name as the message; callers that want
                // to test first use IndexOf, which returns -1.
                throw new ArgumentException(name);
            }
            return GetValue(index);
        }

        public ChannelValue GetValue(int index)
        {
            lock (syncRoot)
            {
                // The field's type travels with the bits so the casts on ChannelValue know how to
                // read them; an index outside 0 to Count-1 throws.
                return new ChannelValue(BitConverter.ToUInt32(data, index * 4), fields[index].FieldType);
            }
        }

        /// <summary>
        /// Stores a uint, int, float or ChannelValue into the channel, converted to the channel's
        /// own type.
        /// </summary>
        public void SetValue(int index, object value)
        {
            // A value that is not already a ChannelValue is tagged by its runtime type; types
            // other than float and int go through Convert.ToUInt32, so a double 2.5 becomes 2 and
            // a negative long throws OverflowException.
            ChannelValue given = value is ChannelValue ? (ChannelValue)value : ChannelValue.From(value);
            Type type = fields[index].FieldType;
            uint bits;
            if (type == typeof(float))
            {
                // Example: setting int 5 into a float channel casts it to 5f and stores that
                // float's bits, 0x40A00000, not the integer bits 5.
                bits = BitConverter.ToUInt32(BitConverter.GetBytes((float)given), 0);
            }
            else if (type == typeof(int))
            {
                // Conversion is by value, so a float 3.7 stored in an int channel becomes 3; the
                // unchecked cast keeps a negative int's two's-complement bits, so -1 is stored as
                // 0xFFFFFFFF.
                bits = unchecked((uint)(int)given);
            }
            else
            {
                bits = (uint)given;
            }
            lock (syncRoot)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(bits), 0, data, index * 4, 4);
            }
        }

        public Type GetFieldType(int index)
        {
            return fields[index].FieldType;
        }

        public string GetName(int index)
        {
            return fields[index].Name;
        }

        public byte[] ToBytes()
        {
            lock (syncRoot)
            {
                // Returns a copy, so callers cannot change the table's bytes through the result.
                return (byte[])data.Clone();
            }
        }
    }

    /// <summary>
    /// One channel's value with its type; casts convert it by value to uint, int or float.
    /// </summary>
    public struct ChannelValue
    {
        private readonly uint bits;
        /// <summary>
        /// A default ChannelValue has a null type and is read as uint by every cast and by
        /// ToObject.
        /// </summary>
        private readonly Type type;

        public ChannelValue(uint bits, Type type)
        {
            this.bits = bits;
            this.type = type;
        }

        public static ChannelValue From(object value)
        {
            if (value is float)
            {
                return new ChannelValue(BitConverter.ToUInt32(BitConverter.GetBytes((float)value), 0), typeof(float));
            }
            if (value is int)
            {
                return new ChannelValue(unchecked((uint)(int)value), typeof(int));
            }
            return new ChannelValue(Convert.ToUInt32(value), typeof(uint));
        }

        private float AsFloat
        {
            get { return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0); }
        }

        public static explicit operator uint(ChannelValue value)
        {
            if (value.type == typeof(float)) return unchecked((uint)value.AsFloat);
            return value.bits;
        }

        public static explicit operator int(ChannelValue value)
        {
            if (value.type == typeof(float)) return unchecked((int)value.AsFloat);
            return unchecked((int)value.bits);
        }

        public static explicit operator float(ChannelValue value)
        {
            if (value.type == typeof(float)) return value.AsFloat;
            // The same bits read differently per type: 0xFFFFFFFF gives -1f from an int channel
            // and 4294967295f from a uint channel.
            if (value.type == typeof(int)) return unchecked((int)value.bits);
            return value.bits;
        }

        public object ToObject()
        {
            // Boxes the value as float, int or uint according to the channel's type.
            if (type == typeof(float)) return AsFloat;
            if (type == typeof(int)) return unchecked((int)bits);
            return bits;
        }
    }
}

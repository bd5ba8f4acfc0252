using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace SoloController
{
    /// <summary>
    /// A control parameter that holds an unsigned, a signed or a floating point value
    /// in the same storage.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    [DataContract]
    public struct ControlParam
    {
        /// <summary>
        /// The unsigned value.
        /// </summary>
        [FieldOffset(0)]
        [DataMember]
        public uint uValue;

        /// <summary>
        /// The signed value.
        /// </summary>
        [FieldOffset(0)]
        [DataMember]
        public int iValue;

        /// <summary>
        /// The floating point value.
        /// </summary>
        [FieldOffset(0)]
        [DataMember]
        public float fValue;

        /// <summary>
        /// Initializes a new instance from an unsigned value.
        /// </summary>
        /// <param name="value">the value</param>
        public ControlParam(uint value)
        {
            // All three fields share offset 0, so the one assigned last decides the stored bits.
            // The assignment order in each constructor matters.
            fValue = 0f;
            iValue = 0;
            // Assigned last so that the zeroing above does not overwrite the value.
            uValue = value;
        }

        /// <summary>
        /// Initializes a new instance from a signed value.
        /// </summary>
        /// <param name="value">the value</param>
        public ControlParam(int value)
        {
            uValue = 0u;
            fValue = 0f;
            // Assigned last; the int reads back the same bits as uValue.
            iValue = value;
        }

        /// <summary>
        /// Initializes a new instance from a floating point value.
        /// </summary>
        /// <param name="value">the value</param>
        public ControlParam(float value)
        {
            uValue = 0u;
            iValue = 0;
            // Assigned last; reading iValue then gives the raw bits of the float, not a converted
            // number.
            fValue = value;
        }
    }
}

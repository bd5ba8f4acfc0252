using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Solo.PrinterUI.PrinterServiceLayer.SoloController
{
    /// <summary>
    /// The controller's state as the control panel names it. Each member travels on the wire under
    /// the server's name (its EnumMember value).
    /// </summary>
    [DataContract(Name = "SoloStateCode", Namespace = "http://schemas.datacontract.org/2004/07/SoloController")]
    public enum SoloStateCode
    {
        [EnumMember] Disconnected = 0,
        [EnumMember] Connecting = 1,
        [EnumMember] Initializing = 2,
        [EnumMember(Value = "Idle")] Ready = 3,
        [EnumMember] Busy = 4,
        [EnumMember] Prebuild = 5,
        [EnumMember] Building = 6,
        [EnumMember(Value = "Paused_Machine")] Pausing = 7,
        [EnumMember(Value = "Paused_User")] Paused = 8,
        [EnumMember(Value = "Cooldown")] Cooling = 9,
        [EnumMember(Value = "PartDone")] Complete = 10,
        [EnumMember(Value = "PartAborted")] Aborted = 11,
        [EnumMember(Value = "Fault")] FatalFault = 12,
        [EnumMember(Value = "Error")] NonFatalFault = 13,
        [EnumMember] Updating = 14,
        [EnumMember] Maintenance = 15
    }

    /// <summary>
    /// Finds the client state for the name a state has on the wire.
    /// </summary>
    internal static class SoloStateCodeWire
    {
        private static readonly Dictionary<string, SoloStateCode> byWireName = new Dictionary<string, SoloStateCode>();

        static SoloStateCodeWire()
        {
            foreach (FieldInfo field in typeof(SoloStateCode).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                EnumMemberAttribute member = (EnumMemberAttribute)Attribute.GetCustomAttribute(field, typeof(EnumMemberAttribute));
                string wireName = (member != null && member.Value != null) ? member.Value : field.Name;
                byWireName[wireName] = (SoloStateCode)field.GetValue(null);
            }
        }

        /// <summary>
        /// An unknown name gives NonFatalFault (the server's Error).
        /// </summary>
        internal static SoloStateCode FromWireName(string wireName)
        {
            SoloStateCode code;
            return byWireName.TryGetValue(wireName, out code) ? code : SoloStateCode.NonFatalFault;
        }
    }
}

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
}

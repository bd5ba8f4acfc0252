namespace SoloCommon
{
    /// <summary>
    /// The machine gender stored in the printer. Values travel as int (SetSystemData checks them
    /// with Enum.IsDefined); -1 is used by callers as "not yet known" and is no member.
    /// </summary>
    public enum MachineGender
    {
        UnknownGender = 0
    }
}

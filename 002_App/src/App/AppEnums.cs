/*
 * Fixed integer codes for the App layer. ChannelIndex and LevelIndex number slots 0 to 15 and give
 * the first slots the names of packet fields. Most flag enums hold one-bit values that can be
 * combined with bitwise OR.
 */
namespace App
{
    public enum ProfileKind
    {
        /// <summary>
        /// Default and Alternate share the value 16, so they compare equal and a cast from 16
        /// cannot tell them apart.
        /// </summary>
        Default = 16,
        Alternate = 16
    }

    public enum ChannelIndex
    {
        Channel0 = 0,
        Channel1 = 1,
        Channel2 = 2,
        Channel3 = 3,
        Channel4 = 4,
        Channel5 = 5,
        Channel6 = 6,
        Channel7 = 7,
        Channel8 = 8,
        Channel9 = 9,
        Channel10 = 10,
        Channel11 = 11,
        Channel12 = 12,
        Channel13 = 13,
        Channel14 = 14,
        Channel15 = 15,
        /// <summary>
        /// The aliases map packet fields to slots: instance handle in 0, opcode or event code in 1,
        /// error code in 2, wparm in 3 and lparm in 4.
        /// </summary>
        eInstanceHandle = Channel0,
        eOpcodeOrEventCode = Channel1,
        eErrorCode = Channel2,
        eWparm = Channel3,
        eLparm = Channel4
    }

    public enum LevelIndex
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
        Level9 = 9,
        Level10 = 10,
        Level11 = 11,
        Level12 = 12,
        Level13 = 13,
        Level14 = 14,
        Level15 = 15,
        eInstanceHandle = Level0,
        eOpcodeOrEventCode = Level1,
        eErrorCode = Level2,
        /// <summary>
        /// Level3 has no alias, and DataStart puts data at Level4, one slot after the error code.
        /// </summary>
        DataStart = Level4
    }

    /// <summary>
    /// The kind of an unsolicited packet, sent in its instance-handle word.
    /// </summary>
    public enum EventType
    {
        eBackgroundConditional = 1
    }

    public enum ToggleState
    {
        Off = 0,
        On = 1
    }

    public enum ProcessStage
    {
        Stage0 = 0,
        Stage1 = 1,
        Stage2 = 2,
        Stage3 = 3,
        Stage4 = 4,
        Stage5 = 5,
        Stage6 = 6
    }

    public enum LimitMode
    {
        None = 0,
        Limit = 140,
        Step = 4
    }

    public enum OptionFlags
    {
        OptionOne = 1,
        OptionTwo = 2,
        OptionThree = 16,
        OptionFour = 32,
        OptionFive = 64,
        OptionSix = 128
    }

    public enum MaskFlags
    {
        /// <summary>
        /// Each value is a single bit named by its position, for example Mask21 is 1 &lt;&lt; 21.
        /// </summary>
        Mask21 = 2097152,
        Mask22 = 4194304,
        Mask24 = 16777216,
        Mask25 = 33554432,
        Mask26 = 67108864
    }

    public enum StatusFlags
    {
        /// <summary>
        /// HighBit is bit 28, well above Bit0 to Bit5, so it can be tested on its own.
        /// </summary>
        HighBit = 268435456,
        Bit0 = 1,
        Bit1 = 2,
        Bit2 = 4,
        Bit3 = 8,
        Bit4 = 16,
        Bit5 = 32
    }

    public enum AccessFlags
    {
        Option1 = 1,
        Option2 = 2,
        Option3 = 4
    }

    public enum ConfigFlags
    {
        Option7 = 128,
        Option10 = 1024,
        Option12 = 4096,
        Option13 = 8192,
        Option14 = 16384,
        Option15 = 32768,
        Option24 = 16777216
    }

    public enum StepIndex
    {
        /// <summary>
        /// Numbering starts at 1, so default(StepIndex), which is 0, matches no member.
        /// </summary>
        Step1 = 1,
        Step2 = 2,
        Step3 = 3,
        Step4 = 4
    }

    public enum DataFlags
    {
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
        /// <summary>
        /// Combined12 is Flag4 | Flag8 (4 + 8), and AllFlags is 1 + 2 + 4 + 8 = 15. The Alias
        /// members repeat those values.
        /// </summary>
        Combined12 = 12,
        AllFlags = 15,
        Flag8Alias = 8,
        AllFlagsAlias = 15
    }
}

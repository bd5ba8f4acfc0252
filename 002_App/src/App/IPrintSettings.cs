/*
 * Declares print settings that take a part material and a support material, each with a tip size,
 * plus a slice size and a machine gender. Callers choose these through the four setter methods,
 * then read back the active materials, the profile name and the firmware version. The many
 * read-only float properties cover layer height and exposure, lift and retract motion, wait times,
 * support and tip geometry, base and brim, platform offsets, fill and shell, layer height limits,
 * and model scale and rotation.
 */
using SoloCommon;

namespace App
{
    public interface IPrintSettings
    {
        void ApplyPartMaterial(SoloCommon.PartMaterial material, SoloCommon.TipSize tipSize);
        void ApplySupportMaterial(SoloCommon.SupportMaterial material, SoloCommon.TipSize tipSize);
        void SetSliceSize(SoloCommon.SliceSize sliceSize);
        void SetMachineGender(SoloCommon.MachineGender gender);
        string GetFirmwareVersion();
        float LayerHeight { get; }
        float BottomLayerExposure { get; }
        float NormalExposure { get; }
        float LiftDistance { get; }
        float LiftSpeed { get; }
        float RetractSpeed { get; }
        float BottomLiftDistance { get; }
        float BottomLiftSpeed { get; }
        SoloCommon.PartMaterial ActivePartMaterial { get; }
        float BottomWaitTime { get; }
        float WaitAfterLift { get; }
        float WaitBeforeCure { get; }
        float WaitAfterCure { get; }
        SoloCommon.SupportMaterial ActiveSupportMaterial { get; }
        float SupportDiameter { get; }
        float SupportDensity { get; }
        float SupportHeight { get; }
        float SupportMarginX { get; }
        float SupportMarginY { get; }
        float SupportOffsetX { get; }
        float SupportOffsetY { get; }
        float TipDiameterX { get; }
        float TipDiameterY { get; }
        float TipHeight { get; }
        float TipAngle { get; }
        float BaseThickness { get; }
        float BaseMarginX { get; }
        float BaseMarginY { get; }
        float BrimWidth { get; }
        float BrimSpacing { get; }
        float PlatformOffsetX { get; }
        float PlatformOffsetY { get; }
        float PlatformOffsetZ { get; }
        float FillDensity { get; }
        float FillSpacing { get; }
        float InfillOverlap { get; }
        float ShellThickness { get; }
        float MaxLayerHeight { get; }
        float MinLayerHeight { get; }
        float ModelScale { get; }
        float ModelRotation { get; }
        string ProfileName { get; }
    }
}

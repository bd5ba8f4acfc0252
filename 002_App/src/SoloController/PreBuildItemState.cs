/*
 * Prebuild steps are numbered 1 to 8 in declaration order, followed by Complete, Aborted and
 * Failed as 9 to 11.
 */
namespace SoloController
{
    public enum PreBuildItemState
    {
        Inactive = 0,
        VerifyingEngines = 1,
        Homing = 2,
        HeatingOven = 3,
        HeatingOvenLagTime = 4,
        SpoolLockDetect = 5,
        CalibratingXYZTipOffsets = 6,
        ZHoming = 7,
        HeatingLiquefiers = 8,
        Complete = 9,
        Aborted = 10,
        Failed = 11
    }
}

/*
 * Calibration kinds with the explicit values 0 to 3, and the states of the XYZ tip-offset
 * calibration item, numbered from zero.
 */
namespace SoloController
{
    public enum CalibrationType
    {
        eToggleCalibration = 0,
        eFindHome = 1,
        eFindZHome = 2,
        eCalibrateXYZTipOffsets = 3
    }

    public enum CalibrateXYZTipOffsetsItemState
    {
        Inactive,
        Starting,
        Started,
        Execute,
        Complete,
        Failed,
        Aborted
    }
}

/*
 * Axis values: eXYAxes equals 1|2, and the others are distinct single bits.
 */
namespace SoloController
{
    public enum MotionAxes
    {
        eXYAxes = 3,
        eZAxis = 4,
        eP1Axis = 8,
        eP2Axis = 16,
        eT1Axis = 32,
        eT2Axis = 64
    }
}

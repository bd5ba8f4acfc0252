/*
 * States of a motion item, where Complete and Failed have the highest values.
 */
namespace SoloController
{
    public enum MotionItemState
    {
        Inactive = 0,
        Compile = 1,
        Execute = 2,
        Complete = 3,
        Failed = 4
    }
}

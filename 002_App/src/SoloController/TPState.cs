/*
 * TP states in which Aborted and Failed are numbered below Complete, unlike the ItemState enums.
 */
namespace SoloController
{
    public enum TPState
    {
        Inactive = 0,
        DeleteLUT = 1,
        ReadFileTP = 2,
        AllocTP = 3,
        LoadTP = 4,
        RunTP = 5,
        Aborted = 6,
        Failed = 7,
        Complete = 8
    }
}

/*
 * Spool lock detection steps: model Starting, Started and Execute take 1 to 3, then the same
 * support steps take 4 to 6.
 */
namespace SoloController
{
    public enum SpoolLockDetectItemState
    {
        Inactive = 0,
        StartingModel = 1,
        StartedModel = 2,
        ExecuteModel = 3,
        StartingSupport = 4,
        StartedSupport = 5,
        ExecuteSupport = 6,
        Complete = 7,
        Failed = 8,
        Aborted = 9
    }
}

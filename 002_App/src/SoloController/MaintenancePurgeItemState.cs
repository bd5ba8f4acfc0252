/*
 * Steps of a maintenance purge item, with the three end states numbered last.
 */
namespace SoloController
{
    public enum MaintenancePurgeItemState
    {
        Inactive = 0,
        WaitingForLatch = 1,
        Starting = 2,
        Started = 3,
        Execute = 4,
        Complete = 5,
        Failed = 6,
        Aborted = 7
    }
}

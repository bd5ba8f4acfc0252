/*
 * Seven find-home item states, numbered from zero in declaration order.
 */
namespace SoloController
{
    public enum FindHomeItemState ////Aggregated state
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

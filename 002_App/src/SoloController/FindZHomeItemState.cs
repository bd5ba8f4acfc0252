/*
 * Seven find-Z-home item states, numbered from zero in declaration order.
 */
namespace SoloController
{
    public enum FindZHomeItemState ////Aggregated state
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

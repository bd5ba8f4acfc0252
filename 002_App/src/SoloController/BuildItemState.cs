/*
 * Eight build-item states, numbered from zero in declaration order.
 */
namespace SoloController
{
    public enum BuildItemState
    {
        Initializing,
        Inactive,
        PreBuild,
        Preparing,
        Started,
        Complete,
        Aborted,
        Failed
    };
}

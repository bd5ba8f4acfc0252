/*
 * A detailed flash-load step state plus a four-value aggregated state for the flash-load item.
 */
namespace SoloController
{
    public enum FlashLoadState
    {
        Inactive,
        Setup,
        LoadNext,
        Loading,
        Restore,
        Complete,
        Failed
    }

    public enum FlashLoadItemState ////Aggregated state
    {
        Inactive,
        Loading,
        Complete,
        Failed
    }
}

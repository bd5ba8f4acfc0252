/*
 * States of a POST item, with Disconnected as zero and Complete and Failed last.
 */
namespace SoloController
{
    public enum POSTItemState
    {
        Disconnected = 0,
        POSTRunning = 1,
        ResultRetrieval = 2,
        ClearingPOST = 3,
        Complete = 4,
        Failed = 5
    }
}

// @brief new-style compile and build. no-SMMC

namespace SoloController
{
    /// <summary>
    /// Inactive is 0; later states are numbered by declaration position.
    /// </summary>
    public enum CmplNBldItemState ////Aggregated state
    {
        Inactive,
        Compiling,
        Building,
        WaitingForCompilerAbort,
        WaitingForThread,
        Complete,
        Aborted,
        Failed
    };
}

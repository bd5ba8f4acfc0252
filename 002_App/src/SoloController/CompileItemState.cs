/*
 * Seven compile-item states numbered from zero, including two separate aborting states.
 */
namespace SoloController
{
    public enum CompileItemState ////Aggregated state
    {
        Inactive,
        Compile,
        AbortingSMMC,
        AbortingJABToVLIW,
        Complete,
        Aborted,
        Failed
    };
}

/*
 * WCF duplex contract for builds. A client compiles or executes a CMB file, runs a bin file, or
 * aborts, pauses or resumes a build, and each call returns an int. The service reports back
 * through the IBuildCallback methods. Ordered delivery is required, so a binding that cannot keep
 * message order is rejected.
 */
using System.ServiceModel;

namespace SoloController
{
    [ServiceContract(CallbackContract = typeof(IBuildCallback))]
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    public interface IBuild
    {
        [OperationContract]
        int CompileCMB(string CMBFilePathIn, string BinFilePathOut);

        [OperationContract]
        int ExecuteCMB(string CMBFilePathIn, string BinFilePathOut);

        [OperationContract]
        int ExecuteBin(string BinFilePath, bool DisableChecks);

        [OperationContract]
        int AbortBuild();

        [OperationContract]
        int Pause();

        [OperationContract]
        int Resume();
    }

    public interface IBuildCallback
    {
        /// <summary>
        /// The callbacks are one-way, so the service sends them without waiting for the client to
        /// handle them.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void BuildComplete();

        [OperationContract(IsOneWay = true)]
        void BuildPaused();

        [OperationContract(IsOneWay = true)]
        void BuildAborted();
    }
}

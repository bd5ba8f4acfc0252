using System.ServiceModel;

namespace SoloController
{
    /// <summary>
    /// Notices sent back to IMotion clients are one-way, so the service does not wait for the
    /// client to process them.
    /// </summary>
    public interface IMotionCallback
    {
        [OperationContract(IsOneWay = true)]
        void MotionCompleteXY();

        [OperationContract(IsOneWay = true)]
        void MotionCompleteZ();

        [OperationContract(IsOneWay = true)]
        void ToggleComplete();

        [OperationContract(IsOneWay = true)]
        void ExtrusionComplete();
    }
}

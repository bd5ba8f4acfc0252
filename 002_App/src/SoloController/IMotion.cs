/*
 * Declares a duplex WCF service for moving the printer's axes and extruding material, and its
 * clients must implement IMotionCallback to receive completion notices. The operations come in
 * pairs: the _p form takes only the target, and the other form adds velocity, acceleration and
 * jerk.
 */
using System.ServiceModel;

namespace SoloController
{
    [ServiceContract(CallbackContract = typeof(IMotionCallback))]
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    public interface IMotion
    {
        [OperationContract]
        int MoveToXY_p(double XPosInches, double YPosInches);

        [OperationContract]
        int MoveToXY(double XPosInches, double YPosInches, double Vel, double Acc, double Jerk);

        [OperationContract]
        int MoveToZ_p(double ZPosInches);

        [OperationContract]
        int MoveToZ(double ZPosInches, double Vel, double Acc, double Jerk);

        [OperationContract]
        int TogglePart_p(double TPosInches);

        [OperationContract]
        int TogglePart(double TPosInches, double Vel, double Acc, double Jerk);

        [OperationContract]
        int ToggleSupport_p(double TPosInches);

        [OperationContract]
        int ToggleSupport(double TPosInches, double Vel, double Acc, double Jerk);

        /// <summary>
        /// Extrusion amounts are given as a volume rather than as a position.
        /// </summary>
        [OperationContract]
        int ExtrudePart_p(double VolMic);

        [OperationContract]
        int ExtrudePart(double VolMic, double Vel, double Acc, double Jerk);

        [OperationContract]
        int ExtrudeSupport_p(double VolMic);

        [OperationContract]
        int ExtrudeSupport(double VolMic, double Vel, double Acc, double Jerk);
    }
}

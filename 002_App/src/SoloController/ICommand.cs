/*
 * WCF contract of single hardware actions. These are paired enable and disable calls for the
 * latch, oven blower, two fans, vacuum and chamber LED, plus a maintenance purge chosen by an int
 * material. Each call returns an int result. Ordered delivery is required, so paired calls arrive
 * in the order they were issued.
 */
using System.ServiceModel;

namespace SoloController
{
    [ServiceContract]
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    public interface ICommand
    {
        [OperationContract]
        int OpenLatch();

        [OperationContract]
        int CloseLatch();

        [OperationContract]
        int EnableOvenBlower();

        [OperationContract]
        int DisableOvenBlower();

        [OperationContract]
        int EnablePartLiqFan();

        [OperationContract]
        int DisablePartLiqFan();

        [OperationContract]
        int EnableSupportLiqFan();

        [OperationContract]
        int DisableSupportLiqFan();

        [OperationContract]
        int EnableVacuum();

        [OperationContract]
        int DisableVacuum();

        [OperationContract]
        int MaintenancePurge(int material);

        [OperationContract]
        int EnableChamberLED();

        [OperationContract]
        int DisableChamberLED();
    }
}

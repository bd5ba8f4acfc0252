/*
 * Declares a duplex WCF service that sets the part, support and oven target temperatures as whole
 * degrees, and it reports back through ITemperatureCallback.
 */
using System.ServiceModel;

namespace SoloController
{    
    [ServiceContract(CallbackContract = typeof(ITemperatureCallback))]
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    public interface ITemperature
    {
        [OperationContract]
        int SetPartTemp(int TempC);

        [OperationContract]
        int SetSupportTemp(int TempC);

        [OperationContract]
        int SetOvenTemp(int TempC);
    }
}

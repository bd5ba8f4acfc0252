/*
 * WCF contract for material bays. It reads a bay's MaterialInfo and a validity flag through ref
 * parameters, enables or disables FS per bay, and returns an int from each call.
 */
using System.ServiceModel;

namespace SoloController
{
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    [ServiceContract]
    public interface IMaterial
    {
        [OperationContract]
        int GetMaterialInfo(MaterialBay BaySelect, ref MaterialInfo MatInfo);

        [OperationContract]
        int Verify(ref bool IsValid);

        [OperationContract]
        int EnableFS(MaterialBay BaySelect);

        [OperationContract]
        int DisableFS(MaterialBay BaySelect);
    }
}

/*
 * One-way notices, one each for part, support and oven, that an ITemperature service sends to its
 * client.
 */
using System.ServiceModel;

namespace SoloController
{
    public interface ITemperatureCallback
    {
        [OperationContract(IsOneWay = true)]
        void PartAtTemp();

        [OperationContract(IsOneWay = true)]
        void SupportAtTemp();

        [OperationContract(IsOneWay = true)]
        void OvenAtTemp();
    }
}

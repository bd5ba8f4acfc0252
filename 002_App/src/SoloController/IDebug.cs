/*
 * Internal WCF duplex contract for debug work. It sets and clears edicts, reads VLIW and VLCW
 * fields, loads flash regions, reads and writes material EEPROM, calibrates, sets trace and system
 * data, and runs POST. Completion of flash loads and POST operations comes back through
 * IDebugCallback.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace SoloController
{
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    [ServiceContract(CallbackContract = typeof(IDebugCallback))]
    internal interface IDebug
    {
        [OperationContract]
        int EdictUInt(int index, uint value);

        [OperationContract]
        int EdictSInt(int index, int value);

        [OperationContract]
        int EdictFloat(int index, float value);

        [OperationContract]
        int ClearEdict(int index);

        [OperationContract]
        int GetVLIWFieldsList(out VLIWFieldInfo[] vliwFields);

        /// <summary>
        /// Edict values of every numeric kind come back as double, keyed by their int index.
        /// </summary>
        [OperationContract]
        int GetEdicts(out KeyValuePair<int, double>[] edictList);

        [OperationContract]
        int GetVLCWFieldsList(out VLIWFieldInfo[] vlcwFields);

        /// <summary>
        /// Because value is ref, the caller's value goes out in the request and the service's value
        /// comes back in the reply.
        /// </summary>
        [OperationContract]
        int GetVLCWFieldUInt(int index, ref uint value);

        [OperationContract]
        int GetVLCWFieldInt(int index, ref int value);

        [OperationContract]
        int GetVLCWFieldFloat(int index, ref float value);

        [OperationContract]
        int LoadReservedVLIWs();

        /// <summary>
        /// This is the only operation here that returns a string instead of an int.
        /// </summary>
        [OperationContract]
        string UpdateMaterialParams();

        [OperationContract]
        int RunControlCommand(ControlParam[] ctlPkt);

        [OperationContract]
        int SetPrinterTraceControl(TraceCategory category, bool enable);

        [OperationContract]
        int SetPCTraceControl(App.Log.Category category, bool enable);

        [OperationContract]
        int LoadFlashFile(FlashRegion region, string flashFileName, bool encrypted);

        [OperationContract]
        int LoadFlashAll(string flashFilePath, bool encrypted);

        [OperationContract]
        int WriteMaterialEEPROM(uint material, uint offset, byte[] data);

        /// <summary>
        /// Because data is ref, the array sent back by the service replaces the caller's array on
        /// return.
        /// </summary>
        [OperationContract]
        int ReadMaterialEEPROM(uint material, uint offset, ref byte[] data);

        [OperationContract]
        int Calibrate(CalibrationType type);

        [OperationContract]
        int SetConditionDataCaptureInterval(uint interval);

        [OperationContract]
        int SetSystemData(uint serialNumber, int gender, uint extraData);

        [OperationContract]
        int RunPOST(uint postIndex);

        [OperationContract]
        int GetPOST(uint postIndex);

        [OperationContract]
        int ClearPOST();

        [OperationContract]
        int SetXYZTipOffsets(double XOffset, double YOffset, double ZOffset);

        [OperationContract]
        int GetPrinterGender();
    }

    public interface IDebugCallback
    {
        /// <summary>
        /// Both notifications are one-way, so the service does not wait for the client to process
        /// them.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void FlashLoadComplete();

        [OperationContract(IsOneWay = true)]
        void POSTOperationComplete();
    }
}

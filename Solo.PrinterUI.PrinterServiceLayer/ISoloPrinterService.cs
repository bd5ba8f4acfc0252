/*
 * Declares what the control panel can ask of the printer controller and tell it to do: status and
 * error codes, machine details and enclosure, the part and support material engines, build
 * commands, and the current job. Commands return an int code from the controller, and readings
 * return plain values. In SoloPrinterService the watched values raise PropertyChanged only when a
 * call reads them, so the panel still has to poll for those changes to appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Solo.PrinterUI.PrinterServiceLayer.SoloController;

namespace Solo.PrinterUI.PrinterServiceLayer
{
    /// <summary>
    /// The control panel's view of the printer controller. PropertyChanged reports changes of
    /// ServicePresent, PrinterAttached, DoorClosed, CoverClosed, PartEngineAttached,
    /// SupportEngineAttached and PrinterSerialNumber, and PrinterState when a build ends, pauses or
    /// is aborted.
    /// </summary>
    public interface ISoloPrinterService : INotifyPropertyChanged
    {
        bool PrinterAttached();
        SoloStateCode GetPrinterState();
        int GetPrinterFaultCode();
        int GetPrinterPauseCode();
        int GetSWErrorCode();
        /// <summary>
        /// Holds the nonzero software error and fault codes, software error first; the list is
        /// empty when neither is set or the controller cannot be reached.
        /// </summary>
        List<int> CurrentErrorConditions();
        double GetPreBuildProgress();
        int Reset();
        int ClearError();
        /// <summary>
        /// material takes IMaintenanceCommand's values: 0 for part, 1 for support.
        /// </summary>
        int RunMaintenancePurge(int material);

        string PrinterName();
        string ControllerVersion();
        TimeSpan BuildTimeOdometer();
        TimeSpan RunTimeOdometer();
        bool DoorClosed();
        bool HoodClosed();

        PrintEngines GetPrintEngines();
        bool PartEngineAttached();
        bool SupportEngineAttached();
        string GetPartMaterialSN();
        string GetSupportMaterialSN();
        double GetPartMaterialOriginalVol();
        double GetSupportMaterialOriginalVol();
        double GetPartMaterialRemaining();
        double GetSupportMaterialRemaining();
        string GetPartMaterialType();
        string GetSupportMaterialType();
        string GetPartMaterialName();
        string GetSupportMaterialName();

        /// <summary>
        /// Only stores the paths for Print to use, so call this, and SetRunPrecompiledCMB when
        /// needed, before Print.
        /// </summary>
        void SetCMBFilePath(string cmbFilePath, string compiledFolderPath);
        void SetRunPrecompiledCMB(bool runPrecompiledCMB);
        int Print();
        int Pause();
        int Resume();
        int Cancel();

        int CurrentLayer();
        int TotalLayers();
        string JobName();
        string JobOwner();
        string PartMaterialName();
        string SupportMaterialName();
        int EstimatedBuildTimeSeconds();
        double EstimatedPartVolume();
        double EstimatedSupportVolume();
        double PartMaterialUsed();
        double SupportMaterialUsed();
        TimeSpan JobBuildingDuration();
        DateTime JobStartTime();
        DateTime JobEndTime();
    }
}

/*
 * Answers every ISoloPrinterService query with constants or with values built from its own
 * getters, and accepts each command as a no-op returning 0. No state is kept, so repeated calls
 * give equal results. PropertyChanged is never raised. The job queries describe no job: zero
 * counts and volumes, null names and DateTime.MinValue times.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Solo.PrinterUI.PrinterServiceLayer.SoloController;

namespace Solo.PrinterUI.PrinterServiceLayer
{
    /// <summary>
    /// The printer service the control panel uses in design mode: an attached, idle printer with
    /// two full engines and no controller behind it. Commands are accepted and change nothing.
    /// </summary>
    public class DesignSoloPrinterService : ISoloPrinterService
    {
        /// <summary>
        /// Used as both capacity and remaining amount for each engine, so each reads 30.0 of 30.0,
        /// a full engine.
        /// </summary>
        private const double EngineVolume = 30.0;

        /// <summary>
        /// The empty delegate keeps the event non-null, so raising it would need no null check even
        /// with no subscriber.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public bool PrinterAttached() { return true; }
        public SoloStateCode GetPrinterState() { return SoloStateCode.Ready; }
        public int GetPrinterFaultCode() { return 0; }
        public int GetPrinterPauseCode() { return 0; }
        public int GetSWErrorCode() { return 0; }
        /// <summary>
        /// A new empty list per call, so a caller that adds to it affects nothing later calls
        /// return.
        /// </summary>
        public List<int> CurrentErrorConditions() { return new List<int>(); }
        public double GetPreBuildProgress() { return 0.0; }
        public int Reset() { return 0; }
        public int ClearError() { return 0; }
        public int RunMaintenancePurge(int material) { return 0; }

        public string PrinterName() { return "Design"; }
        public string ControllerVersion() { return "0.0.0.0"; }
        public TimeSpan BuildTimeOdometer() { return TimeSpan.Zero; }
        public TimeSpan RunTimeOdometer() { return TimeSpan.Zero; }
        public bool DoorClosed() { return true; }
        public bool HoodClosed() { return true; }

        /// <summary>
        /// Built fresh on each call from the single-material getters below, so this engine view and
        /// those getters agree: part serial "1", support "2", types M30v2_IVR and SR30, each 30.0
        /// remaining of 30.0.
        /// </summary>
        public PrintEngines GetPrintEngines()
        {
            PrintEngines engines = new PrintEngines();
            engines.PartPrintEngine = new PrintEngineInfo { Identifier = GetPartMaterialSN(), EngineOriginalCapacity = EngineVolume, MaterialRemaining = EngineVolume, MaterialType = GetPartMaterialType(), MaterialName = GetPartMaterialName() };
            engines.SupportPrintEngine = new PrintEngineInfo { Identifier = GetSupportMaterialSN(), EngineOriginalCapacity = EngineVolume, MaterialRemaining = EngineVolume, MaterialType = GetSupportMaterialType(), MaterialName = GetSupportMaterialName() };
            return engines;
        }

        public bool PartEngineAttached() { return true; }
        public bool SupportEngineAttached() { return true; }
        public string GetPartMaterialSN() { return "1"; }
        public string GetSupportMaterialSN() { return "2"; }
        public double GetPartMaterialOriginalVol() { return EngineVolume; }
        public double GetSupportMaterialOriginalVol() { return EngineVolume; }
        public double GetPartMaterialRemaining() { return EngineVolume; }
        public double GetSupportMaterialRemaining() { return EngineVolume; }
        public string GetPartMaterialType() { return "M30v2_IVR"; }
        public string GetSupportMaterialType() { return "SR30"; }
        public string GetPartMaterialName() { return "Part"; }
        public string GetSupportMaterialName() { return "Support"; }

        /// <summary>
        /// The path and the precompiled flag are dropped. A later Print still returns 0, and
        /// CurrentLayer and TotalLayers stay 0.
        /// </summary>
        public void SetCMBFilePath(string cmbFilePath, string compiledFolderPath) { }
        public void SetRunPrecompiledCMB(bool runPrecompiledCMB) { }
        public int Print() { return 0; }
        public int Pause() { return 0; }
        public int Resume() { return 0; }
        public int Cancel() { return 0; }

        public int CurrentLayer() { return 0; }
        public int TotalLayers() { return 0; }
        /// <summary>
        /// Null, not empty, so anything displaying the job name or owner has to handle null.
        /// </summary>
        public string JobName() { return null; }
        public string JobOwner() { return null; }
        /// <summary>
        /// These reuse the Get methods so the job view and the engine view name the same materials.
        /// </summary>
        public string PartMaterialName() { return GetPartMaterialName(); }
        public string SupportMaterialName() { return GetSupportMaterialName(); }
        public int EstimatedBuildTimeSeconds() { return 0; }
        public double EstimatedPartVolume() { return 0.0; }
        public double EstimatedSupportVolume() { return 0.0; }
        public double PartMaterialUsed() { return 0.0; }
        public double SupportMaterialUsed() { return 0.0; }
        public TimeSpan JobBuildingDuration() { return TimeSpan.Zero; }
        /// <summary>
        /// DateTime.MinValue serves for both start and end, and JobBuildingDuration is zero, so no
        /// job time is ever reported.
        /// </summary>
        public DateTime JobStartTime() { return DateTime.MinValue; }
        public DateTime JobEndTime() { return DateTime.MinValue; }
    }
}

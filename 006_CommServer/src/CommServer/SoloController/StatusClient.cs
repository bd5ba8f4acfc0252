namespace CommServer.SoloController {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public sealed class StatusClient : System.ServiceModel.ClientBase<IStatus>, IStatus {
        
        public StatusClient() {
        }
        
        public StatusClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public StatusClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StatusClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StatusClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int GetVacuumSensor(ref bool IsVacuum) {
            return base.Channel.GetVacuumSensor(ref IsVacuum);
        }
        
        public int GetPositionX(ref double XPosInches) {
            return base.Channel.GetPositionX(ref XPosInches);
        }
        
        public int GetPositionY(ref double YPosInches) {
            return base.Channel.GetPositionY(ref YPosInches);
        }
        
        public int GetPositionZ(ref double ZPosInches) {
            return base.Channel.GetPositionZ(ref ZPosInches);
        }
        
        public int GetPositionPartToggle(ref double TPosInches) {
            return base.Channel.GetPositionPartToggle(ref TPosInches);
        }
        
        public int GetPositionSupportToggle(ref double TPosInches) {
            return base.Channel.GetPositionSupportToggle(ref TPosInches);
        }
        
        public int GetPositionPart(ref double PumpPosMIC) {
            return base.Channel.GetPositionPart(ref PumpPosMIC);
        }
        
        public int GetPositionSupport(ref double PumpPosMIC) {
            return base.Channel.GetPositionSupport(ref PumpPosMIC);
        }
        
        public int GetBuildInfo(ref int Layer, ref int Toolpath, ref int Vertex) {
            return base.Channel.GetBuildInfo(ref Layer, ref Toolpath, ref Vertex);
        }
        
        public string ControllerVersion() {
            return base.Channel.ControllerVersion();
        }
        
        public bool IsPrinterAttached() {
            return base.Channel.IsPrinterAttached();
        }
        
        public bool IsEnginePresent(MaterialBay BaySelect) {
            return base.Channel.IsEnginePresent(BaySelect);
        }
        
        public bool IsPartEnginePresent() {
            return base.Channel.IsPartEnginePresent();
        }
        
        public bool IsSupportEnginePresent() {
            return base.Channel.IsSupportEnginePresent();
        }
        
        public int GetPrinterState(ref SoloStateCode CurrentState) {
            return base.Channel.GetPrinterState(ref CurrentState);
        }
        
        public int GetJobStatus(ref JobInfo CurrentJobInfo) {
            return base.Channel.GetJobStatus(ref CurrentJobInfo);
        }
        
        public System.TimeSpan RunTimeOdometer() {
            return base.Channel.RunTimeOdometer();
        }
        
        public System.TimeSpan BuildTimeOdometer() {
            return base.Channel.BuildTimeOdometer();
        }
        
        public string PrinterSerialNumber() {
            return base.Channel.PrinterSerialNumber();
        }
        
        public int Reset() {
            return base.Channel.Reset();
        }
        
        public int ClearError() {
            return base.Channel.ClearError();
        }
        
        public int GetPrinterFaultCode(ref int CurrentFaultCode) {
            return base.Channel.GetPrinterFaultCode(ref CurrentFaultCode);
        }
        
        public int GetPrinterPauseCode(ref int CurrentPauseCode) {
            return base.Channel.GetPrinterPauseCode(ref CurrentPauseCode);
        }
        
        public int GetSWErrorCode(ref int CurrentSWErrorCode) {
            return base.Channel.GetSWErrorCode(ref CurrentSWErrorCode);
        }
        
        public int GetPartTemp(ref double TempC) {
            return base.Channel.GetPartTemp(ref TempC);
        }
        
        public int GetPartTargetTemp(ref double TempC) {
            return base.Channel.GetPartTargetTemp(ref TempC);
        }
        
        public int GetSupportTemp(ref double TempC) {
            return base.Channel.GetSupportTemp(ref TempC);
        }
        
        public int GetSupportTargetTemp(ref double TempC) {
            return base.Channel.GetSupportTargetTemp(ref TempC);
        }
        
        public int GetOvenTemp(ref double TempC) {
            return base.Channel.GetOvenTemp(ref TempC);
        }
        
        public int GetOvenTargetTemp(ref double TempC) {
            return base.Channel.GetOvenTargetTemp(ref TempC);
        }
        
        public int GetDoorStatus(ref bool IsClosed) {
            return base.Channel.GetDoorStatus(ref IsClosed);
        }
        
        public int GetCoverStatus(ref bool IsClosed) {
            return base.Channel.GetCoverStatus(ref IsClosed);
        }
        
        public int GetLatchStatus(ref bool IsLocked) {
            return base.Channel.GetLatchStatus(ref IsLocked);
        }
        
        public int GetPartLiqFanStatus(ref bool IsEnabled) {
            return base.Channel.GetPartLiqFanStatus(ref IsEnabled);
        }
        
        public int GetSupportLiqFanStatus(ref bool IsEnabled) {
            return base.Channel.GetSupportLiqFanStatus(ref IsEnabled);
        }
        
        public int GetOvenBlowerStatus(ref bool IsEnabled) {
            return base.Channel.GetOvenBlowerStatus(ref IsEnabled);
        }
        
        public int GetVacuumStatus(ref bool IsEnabled) {
            return base.Channel.GetVacuumStatus(ref IsEnabled);
        }
        
        public int GetPreBuildProgress(ref double progress) {
            return base.Channel.GetPreBuildProgress(ref progress);
        }
    }
}

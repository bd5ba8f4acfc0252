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
            return App.Shared.Marker237.bxm(App.Shared.Marker238.bxo(this), ref IsVacuum);
        }
        
        public int GetPositionX(ref double XPosInches) {
            return App.Shared.Marker239.bxq(App.Shared.Marker238.bxo(this), ref XPosInches);
        }
        
        public int GetPositionY(ref double YPosInches) {
            return App.Shared.Marker240.bxs(App.Shared.Marker238.bxo(this), ref YPosInches);
        }
        
        public int GetPositionZ(ref double ZPosInches) {
            return App.Shared.Marker241.bxu(App.Shared.Marker238.bxo(this), ref ZPosInches);
        }
        
        public int GetPositionPartToggle(ref double TPosInches) {
            return App.Shared.Marker144.bqa(App.Shared.Marker238.bxo(this), ref TPosInches);
        }
        
        public int GetPositionSupportToggle(ref double TPosInches) {
            return App.Shared.Marker188.bto(App.Shared.Marker238.bxo(this), ref TPosInches);
        }
        
        public int GetPositionPart(ref double PumpPosMIC) {
            return App.Shared.Marker232.bxc(App.Shared.Marker238.bxo(this), ref PumpPosMIC);
        }
        
        public int GetPositionSupport(ref double PumpPosMIC) {
            return App.Shared.Marker276.caq(App.Shared.Marker238.bxo(this), ref PumpPosMIC);
        }
        
        public int GetBuildInfo(ref int Layer, ref int Toolpath, ref int Vertex) {
            return App.Shared.Marker320.cec(App.Shared.Marker238.bxo(this), ref Layer, ref Toolpath, ref Vertex);
        }
        
        public string ControllerVersion() {
            return App.Shared.Marker242.bxw(App.Shared.Marker238.bxo(this));
        }
        
        public bool IsPrinterAttached() {
            return App.Shared.Marker243.bxy(App.Shared.Marker238.bxo(this));
        }
        
        public bool IsEnginePresent(MaterialBay BaySelect) {
            return App.Shared.Marker244.bya(App.Shared.Marker238.bxo(this), BaySelect);
        }
        
        public bool IsPartEnginePresent() {
            return App.Shared.Marker245.byc(App.Shared.Marker238.bxo(this));
        }
        
        public bool IsSupportEnginePresent() {
            return App.Shared.Marker246.bye(App.Shared.Marker238.bxo(this));
        }
        
        public int GetPrinterState(ref SoloStateCode CurrentState) {
            return App.Shared.Marker247.byg(App.Shared.Marker238.bxo(this), ref CurrentState);
        }
        
        public int GetJobStatus(ref JobInfo CurrentJobInfo) {
            return App.Shared.Marker248.byi(App.Shared.Marker238.bxo(this), ref CurrentJobInfo);
        }
        
        public System.TimeSpan RunTimeOdometer() {
            return App.Shared.Marker249.byk(App.Shared.Marker238.bxo(this));
        }
        
        public System.TimeSpan BuildTimeOdometer() {
            return App.Shared.Marker250.bym(App.Shared.Marker238.bxo(this));
        }
        
        public string PrinterSerialNumber() {
            return App.Shared.Marker251.byo(App.Shared.Marker238.bxo(this));
        }
        
        public int Reset() {
            return App.Shared.Marker252.byq(App.Shared.Marker238.bxo(this));
        }
        
        public int ClearError() {
            return App.Shared.Marker253.bys(App.Shared.Marker238.bxo(this));
        }
        
        public int GetPrinterFaultCode(ref int CurrentFaultCode) {
            return App.Shared.Marker254.byu(App.Shared.Marker238.bxo(this), ref CurrentFaultCode);
        }
        
        public int GetPrinterPauseCode(ref int CurrentPauseCode) {
            return App.Shared.Marker255.byw(App.Shared.Marker238.bxo(this), ref CurrentPauseCode);
        }
        
        public int GetSWErrorCode(ref int CurrentSWErrorCode) {
            return App.Shared.Marker256.byy(App.Shared.Marker238.bxo(this), ref CurrentSWErrorCode);
        }
        
        public int GetPartTemp(ref double TempC) {
            return App.Shared.Marker257.bza(App.Shared.Marker238.bxo(this), ref TempC);
        }
        
        public int GetPartTargetTemp(ref double TempC) {
            return App.Shared.Marker258.bzc(App.Shared.Marker238.bxo(this), ref TempC);
        }
        
        public int GetSupportTemp(ref double TempC) {
            return App.Shared.Marker259.bze(App.Shared.Marker238.bxo(this), ref TempC);
        }
        
        public int GetSupportTargetTemp(ref double TempC) {
            return App.Shared.Marker100.bmk(App.Shared.Marker238.bxo(this), ref TempC);
        }
        
        public int GetOvenTemp(ref double TempC) {
            return App.Shared.Marker278.cau(App.Shared.Marker238.bxo(this), ref TempC);
        }
        
        public int GetOvenTargetTemp(ref double TempC) {
            return App.Shared.Marker279.caw(App.Shared.Marker238.bxo(this), ref TempC);
        }
        
        public int GetDoorStatus(ref bool IsClosed) {
            return App.Shared.Marker280.cay(App.Shared.Marker238.bxo(this), ref IsClosed);
        }
        
        public int GetCoverStatus(ref bool IsClosed) {
            return App.Shared.Marker281.cba(App.Shared.Marker238.bxo(this), ref IsClosed);
        }
        
        public int GetLatchStatus(ref bool IsLocked) {
            return App.Shared.Marker282.cbc(App.Shared.Marker238.bxo(this), ref IsLocked);
        }
        
        public int GetPartLiqFanStatus(ref bool IsEnabled) {
            return App.Shared.Marker283.cbe(App.Shared.Marker238.bxo(this), ref IsEnabled);
        }
        
        public int GetSupportLiqFanStatus(ref bool IsEnabled) {
            return App.Shared.Marker284.cbg(App.Shared.Marker238.bxo(this), ref IsEnabled);
        }
        
        public int GetOvenBlowerStatus(ref bool IsEnabled) {
            return App.Shared.Marker285.cbi(App.Shared.Marker238.bxo(this), ref IsEnabled);
        }
        
        public int GetVacuumStatus(ref bool IsEnabled) {
            return App.Shared.Marker145.bqc(App.Shared.Marker238.bxo(this), ref IsEnabled);
        }
        
        public int GetPreBuildProgress(ref double progress) {
            return App.Shared.Marker189.btq(App.Shared.Marker238.bxo(this), ref progress);
        }
    }
}

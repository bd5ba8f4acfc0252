namespace CommServer.SoloController {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public sealed class DebugClient : System.ServiceModel.DuplexClientBase<IDebug>, IDebug {
        
        public DebugClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public DebugClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public DebugClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public DebugClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public DebugClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public int EdictUInt(int index, uint value) {
            return base.Channel.EdictUInt(index, value);
        }
        
        public int EdictSInt(int index, int value) {
            return base.Channel.EdictSInt(index, value);
        }
        
        public int EdictFloat(int index, float value) {
            return base.Channel.EdictFloat(index, value);
        }
        
        public int ClearEdict(int index) {
            return base.Channel.ClearEdict(index);
        }
        
        public int GetVLIWFieldsList(out VLIWFieldInfo[] vliwFields) {
            return base.Channel.GetVLIWFieldsList(out vliwFields);
        }
        
        public int GetEdicts(out System.Collections.Generic.KeyValuePair<int, double>[] edictList) {
            return base.Channel.GetEdicts(out edictList);
        }
        
        public int GetVLCWFieldsList(out VLIWFieldInfo[] vlcwFields) {
            return base.Channel.GetVLCWFieldsList(out vlcwFields);
        }
        
        public int GetVLCWFieldUInt(int index, ref uint value) {
            return base.Channel.GetVLCWFieldUInt(index, ref value);
        }
        
        public int GetVLCWFieldInt(int index, ref int value) {
            return base.Channel.GetVLCWFieldInt(index, ref value);
        }
        
        public int GetVLCWFieldFloat(int index, ref float value) {
            return base.Channel.GetVLCWFieldFloat(index, ref value);
        }
        
        public int LoadReservedVLIWs() {
            return base.Channel.LoadReservedVLIWs();
        }
        
        public int RunControlCommand(ControlParam[] ctlPkt) {
            return base.Channel.RunControlCommand(ctlPkt);
        }
        
        public int SetPrinterTraceControl(TraceCategory category, bool enable) {
            return base.Channel.SetPrinterTraceControl(category, enable);
        }
        
        public int SetPCTraceControl(SystemLog.Category category, bool enable) {
            return base.Channel.SetPCTraceControl(category, enable);
        }
        
        public int LoadFlashFile(FlashRegion region, string flashFileName, bool encrypted) {
            return base.Channel.LoadFlashFile(region, flashFileName, encrypted);
        }
        
        public int LoadFlashAll(string flashFilePath, bool encrypted) {
            return base.Channel.LoadFlashAll(flashFilePath, encrypted);
        }
        
        public int WriteMaterialEEPROM(uint material, uint offset, byte[] data) {
            return base.Channel.WriteMaterialEEPROM(material, offset, data);
        }
        
        public int Calibrate(CalibrationType type) {
            return base.Channel.Calibrate(type);
        }
        
        public int SetConditionDataCaptureInterval(uint interval) {
            return base.Channel.SetConditionDataCaptureInterval(interval);
        }
        
        public int SetSystemData(uint serialNumber, int gender, uint extraData) {
            return base.Channel.SetSystemData(serialNumber, gender, extraData);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public sealed class MaterialClient : System.ServiceModel.ClientBase<IMaterial>, IMaterial {
        
        public MaterialClient() {
        }
        
        public MaterialClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MaterialClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MaterialClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MaterialClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int GetMaterialInfo(MaterialBay BaySelect, ref MaterialInfo MatInfo) {
            return base.Channel.GetMaterialInfo(BaySelect, ref MatInfo);
        }
        
        public int Verify(ref bool IsValid) {
            return base.Channel.Verify(ref IsValid);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public sealed class SystemLog : System.ServiceModel.ClientBase<SystemLog> {
        public enum Category {
            
            eInfo,
            
            eWarning,
            
            eError,
            
            eDebug,
        }
    }
}

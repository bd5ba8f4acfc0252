namespace CommServer.SoloController {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public sealed class TemperatureClient : System.ServiceModel.DuplexClientBase<ITemperature>, ITemperature {
        
        public TemperatureClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public TemperatureClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public TemperatureClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public TemperatureClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public TemperatureClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public int SetPartTemp(int TempC) {
            return App.Shared.Marker190.bts(App.Shared.Marker191.btu(this), TempC);
        }
        
        public int SetSupportTemp(int TempC) {
            return App.Shared.Marker192.btw(App.Shared.Marker191.btu(this), TempC);
        }
        
        public int SetOvenTemp(int TempC) {
            return App.Shared.Marker193.bty(App.Shared.Marker191.btu(this), TempC);
        }
    }
}

namespace CommServer.SoloController {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public sealed class CommandClient : System.ServiceModel.ClientBase<ICommand>, ICommand {
        
        public CommandClient() {
        }
        
        public CommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int OpenLatch() {
            return App.Shared.Marker194.bua(App.Shared.Marker195.buc(this));
        }
        
        public int CloseLatch() {
            return App.Shared.Marker196.bue(App.Shared.Marker195.buc(this));
        }
        
        public int EnableOvenBlower() {
            return App.Shared.Marker197.bug(App.Shared.Marker195.buc(this));
        }
        
        public int DisableOvenBlower() {
            return App.Shared.Marker143.bpy(App.Shared.Marker195.buc(this));
        }
        
        public int EnablePartLiqFan() {
            return App.Shared.Marker187.btm(App.Shared.Marker195.buc(this));
        }
        
        public int DisablePartLiqFan() {
            return App.Shared.Marker231.bxa(App.Shared.Marker195.buc(this));
        }
        
        public int EnableSupportLiqFan() {
            return App.Shared.Marker275.cao(App.Shared.Marker195.buc(this));
        }
        
        public int DisableSupportLiqFan() {
            return App.Shared.Marker319.cea(App.Shared.Marker195.buc(this));
        }
        
        public int EnableVacuum() {
            return App.Shared.Marker198.bui(App.Shared.Marker195.buc(this));
        }
        
        public int DisableVacuum() {
            return App.Shared.Marker199.buk(App.Shared.Marker195.buc(this));
        }
    }
}

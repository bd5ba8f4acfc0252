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
            return base.Channel.OpenLatch();
        }
        
        public int CloseLatch() {
            return base.Channel.CloseLatch();
        }
        
        public int EnableOvenBlower() {
            return base.Channel.EnableOvenBlower();
        }
        
        public int DisableOvenBlower() {
            return base.Channel.DisableOvenBlower();
        }
        
        public int EnablePartLiqFan() {
            return base.Channel.EnablePartLiqFan();
        }
        
        public int DisablePartLiqFan() {
            return base.Channel.DisablePartLiqFan();
        }
        
        public int EnableSupportLiqFan() {
            return base.Channel.EnableSupportLiqFan();
        }
        
        public int DisableSupportLiqFan() {
            return base.Channel.DisableSupportLiqFan();
        }
        
        public int EnableVacuum() {
            return base.Channel.EnableVacuum();
        }
        
        public int DisableVacuum() {
            return base.Channel.DisableVacuum();
        }
    }
}

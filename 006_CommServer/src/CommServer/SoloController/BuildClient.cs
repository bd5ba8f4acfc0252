namespace CommServer.SoloController {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public sealed class BuildClient : System.ServiceModel.DuplexClientBase<IBuild>, IBuild {
        
        public BuildClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public BuildClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public BuildClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public BuildClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public BuildClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public int CompileCMB(string CMBFilePathIn, string BinFilePathOut) {
            return base.Channel.CompileCMB(CMBFilePathIn, BinFilePathOut);
        }
        
        public int ExecuteCMB(string CMBFilePathIn, string BinFilePathOut) {
            return base.Channel.ExecuteCMB(CMBFilePathIn, BinFilePathOut);
        }
        
        public int ExecuteBin(string BinFilePath, bool DisableChecks) {
            return base.Channel.ExecuteBin(BinFilePath, DisableChecks);
        }
        
        public int AbortBuild() {
            return base.Channel.AbortBuild();
        }
        
        public int Pause() {
            return base.Channel.Pause();
        }
        
        public int Resume() {
            return base.Channel.Resume();
        }
    }
}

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
            return App.Shared.Marker213.bvm(App.Shared.Marker214.bvo(this), CMBFilePathIn, BinFilePathOut);
        }
        
        public int ExecuteCMB(string CMBFilePathIn, string BinFilePathOut) {
            return App.Shared.Marker215.bvq(App.Shared.Marker214.bvo(this), CMBFilePathIn, BinFilePathOut);
        }
        
        public int ExecuteBin(string BinFilePath, bool DisableChecks) {
            return App.Shared.Marker099.bmi(App.Shared.Marker214.bvo(this), BinFilePath, DisableChecks);
        }
        
        public int AbortBuild() {
            return App.Shared.Marker234.bxg(App.Shared.Marker214.bvo(this));
        }
        
        public int Pause() {
            return App.Shared.Marker235.bxi(App.Shared.Marker214.bvo(this));
        }
        
        public int Resume() {
            return App.Shared.Marker236.bxk(App.Shared.Marker214.bvo(this));
        }
    }
}

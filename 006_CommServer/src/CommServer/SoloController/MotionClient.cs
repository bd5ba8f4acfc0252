namespace CommServer.SoloController {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public sealed class MotionClient : System.ServiceModel.DuplexClientBase<IMotion>, IMotion {
        
        public MotionClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public MotionClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public MotionClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public MotionClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public MotionClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public int MoveToXY_p(double XPosInches, double YPosInches) {
            return App.Shared.Marker200.bum(App.Shared.Marker201.buo(this), XPosInches, YPosInches);
        }
        
        public int MoveToXY(double XPosInches, double YPosInches, double Vel, double Acc, double Jerk) {
            return App.Shared.Marker202.buq(App.Shared.Marker201.buo(this), XPosInches, YPosInches, Vel, Acc, Jerk);
        }
        
        public int MoveToZ_p(double ZPosInches) {
            return App.Shared.Marker203.bus(App.Shared.Marker201.buo(this), ZPosInches);
        }
        
        public int MoveToZ(double ZPosInches, double Vel, double Acc, double Jerk) {
            return App.Shared.Marker204.buu(App.Shared.Marker201.buo(this), ZPosInches, Vel, Acc, Jerk);
        }
        
        public int TogglePart_p(double TPosInches) {
            return App.Shared.Marker205.buw(App.Shared.Marker201.buo(this), TPosInches);
        }
        
        public int TogglePart(double TPosInches, double Vel, double Acc, double Jerk) {
            return App.Shared.Marker206.buy(App.Shared.Marker201.buo(this), TPosInches, Vel, Acc, Jerk);
        }
        
        public int ToggleSupport_p(double TPosInches) {
            return App.Shared.Marker207.bva(App.Shared.Marker201.buo(this), TPosInches);
        }
        
        public int ToggleSupport(double TPosInches, double Vel, double Acc, double Jerk) {
            return App.Shared.Marker208.bvc(App.Shared.Marker201.buo(this), TPosInches, Vel, Acc, Jerk);
        }
        
        public int ExtrudePart_p(double VolMic) {
            return App.Shared.Marker209.bve(App.Shared.Marker201.buo(this), VolMic);
        }
        
        public int ExtrudePart(double VolMic, double Vel, double Acc, double Jerk) {
            return App.Shared.Marker210.bvg(App.Shared.Marker201.buo(this), VolMic, Vel, Acc, Jerk);
        }
        
        public int ExtrudeSupport_p(double VolMic) {
            return App.Shared.Marker211.bvi(App.Shared.Marker201.buo(this), VolMic);
        }
        
        public int ExtrudeSupport(double VolMic, double Vel, double Acc, double Jerk) {
            return App.Shared.Marker212.bvk(App.Shared.Marker201.buo(this), VolMic, Vel, Acc, Jerk);
        }
    }
}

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
            return base.Channel.MoveToXY_p(XPosInches, YPosInches);
        }
        
        public int MoveToXY(double XPosInches, double YPosInches, double Vel, double Acc, double Jerk) {
            return base.Channel.MoveToXY(XPosInches, YPosInches, Vel, Acc, Jerk);
        }
        
        public int MoveToZ_p(double ZPosInches) {
            return base.Channel.MoveToZ_p(ZPosInches);
        }
        
        public int MoveToZ(double ZPosInches, double Vel, double Acc, double Jerk) {
            return base.Channel.MoveToZ(ZPosInches, Vel, Acc, Jerk);
        }
        
        public int TogglePart_p(double TPosInches) {
            return base.Channel.TogglePart_p(TPosInches);
        }
        
        public int TogglePart(double TPosInches, double Vel, double Acc, double Jerk) {
            return base.Channel.TogglePart(TPosInches, Vel, Acc, Jerk);
        }
        
        public int ToggleSupport_p(double TPosInches) {
            return base.Channel.ToggleSupport_p(TPosInches);
        }
        
        public int ToggleSupport(double TPosInches, double Vel, double Acc, double Jerk) {
            return base.Channel.ToggleSupport(TPosInches, Vel, Acc, Jerk);
        }
        
        public int ExtrudePart_p(double VolMic) {
            return base.Channel.ExtrudePart_p(VolMic);
        }
        
        public int ExtrudePart(double VolMic, double Vel, double Acc, double Jerk) {
            return base.Channel.ExtrudePart(VolMic, Vel, Acc, Jerk);
        }
        
        public int ExtrudeSupport_p(double VolMic) {
            return base.Channel.ExtrudeSupport_p(VolMic);
        }
        
        public int ExtrudeSupport(double VolMic, double Vel, double Acc, double Jerk) {
            return base.Channel.ExtrudeSupport(VolMic, Vel, Acc, Jerk);
        }
    }
}

namespace FWLoad.SoloControllerService {
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// The three values share the same storage, as in the controller's struct, so the bits sent
    /// are the same whichever of them was set.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ControlParam", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct ControlParam {
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint uValue;
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iValue;
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float fValue;
    }
}

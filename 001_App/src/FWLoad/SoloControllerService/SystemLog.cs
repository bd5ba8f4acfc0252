namespace FWLoad.SoloControllerService {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Holds the controller log's category, the controller's App.Log.Category on the wire.
    /// </summary>
    public static class SystemLog {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name="Log.Category", Namespace="http://schemas.datacontract.org/2004/07/App")]
        public enum LogCategory : int {
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            eInfo = 0,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            eWarning = 1,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            eError = 2,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            eDebug = 3,
        }
    }
}

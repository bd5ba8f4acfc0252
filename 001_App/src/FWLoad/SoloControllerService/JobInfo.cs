namespace FWLoad.SoloControllerService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JobInfo", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    [System.SerializableAttribute()]
    public sealed class JobInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string JobName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int JobID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Owner { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ElapsedTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompletionStatus { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PartConsumed { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SupportConsumed { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EstimatedBuildTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double EstimatedPartVolume { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double EstimatedSupportVolume { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PartMaterialName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SupportMaterialName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PartTip { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SupportTip { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalLayers { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PartMinX { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PartMinY { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PartMinZ { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PartMaxX { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PartMaxY { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PartMaxZ { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CMBComment { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CMBProducer { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] PackList { get; set; }
    }
}

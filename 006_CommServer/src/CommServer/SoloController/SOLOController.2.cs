namespace CommServer.SoloController {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CalibrationType", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    public enum CalibrationType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eToggleCalibration = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eFindHome = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eFindZHome = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eCalibrateXYZTipOffsets = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FlashRegion", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    public enum FlashRegion : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eFPGAImage = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eYodaDDRImage = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eWorkingVectors = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eReservedToolpaths = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eHeadPic = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eHanPic = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eEnigmaWorking = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eEnigmaSafe = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eFlashRegionCount = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        eAll = 8,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SoloController.IBuild", CallbackContract=typeof(CommServer.SoloController.IBuildCallback))]
    public interface IBuild {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBuild/CompileCMB", ReplyAction="http://tempuri.org/IBuild/CompileCMBResponse")]
        int CompileCMB(string CMBFilePathIn, string BinFilePathOut);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBuild/ExecuteCMB", ReplyAction="http://tempuri.org/IBuild/ExecuteCMBResponse")]
        int ExecuteCMB(string CMBFilePathIn, string BinFilePathOut);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBuild/ExecuteBin", ReplyAction="http://tempuri.org/IBuild/ExecuteBinResponse")]
        int ExecuteBin(string BinFilePath, bool DisableChecks);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBuild/AbortBuild", ReplyAction="http://tempuri.org/IBuild/AbortBuildResponse")]
        int AbortBuild();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBuild/Pause", ReplyAction="http://tempuri.org/IBuild/PauseResponse")]
        int Pause();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBuild/Resume", ReplyAction="http://tempuri.org/IBuild/ResumeResponse")]
        int Resume();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IBuildCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IBuild/BuildComplete")]
        void BuildComplete();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IBuild/BuildPaused")]
        void BuildPaused();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IBuild/BuildAborted")]
        void BuildAborted();
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SoloController.ICommand")]
    public interface ICommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/OpenLatch", ReplyAction="http://tempuri.org/ICommand/OpenLatchResponse")]
        int OpenLatch();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/CloseLatch", ReplyAction="http://tempuri.org/ICommand/CloseLatchResponse")]
        int CloseLatch();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/EnableOvenBlower", ReplyAction="http://tempuri.org/ICommand/EnableOvenBlowerResponse")]
        int EnableOvenBlower();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/DisableOvenBlower", ReplyAction="http://tempuri.org/ICommand/DisableOvenBlowerResponse")]
        int DisableOvenBlower();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/EnablePartLiqFan", ReplyAction="http://tempuri.org/ICommand/EnablePartLiqFanResponse")]
        int EnablePartLiqFan();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/DisablePartLiqFan", ReplyAction="http://tempuri.org/ICommand/DisablePartLiqFanResponse")]
        int DisablePartLiqFan();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/EnableSupportLiqFan", ReplyAction="http://tempuri.org/ICommand/EnableSupportLiqFanResponse")]
        int EnableSupportLiqFan();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/DisableSupportLiqFan", ReplyAction="http://tempuri.org/ICommand/DisableSupportLiqFanResponse")]
        int DisableSupportLiqFan();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/EnableVacuum", ReplyAction="http://tempuri.org/ICommand/EnableVacuumResponse")]
        int EnableVacuum();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommand/DisableVacuum", ReplyAction="http://tempuri.org/ICommand/DisableVacuumResponse")]
        int DisableVacuum();
    }
}

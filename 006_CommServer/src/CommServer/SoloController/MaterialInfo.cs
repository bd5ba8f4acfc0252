namespace CommServer.SoloController {
    using System.Runtime.Serialization;
    using System;
    using System.ComponentModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MaterialInfo", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    [System.SerializableAttribute()]
    public sealed class MaterialInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime FirstUseDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FullNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double InitialVolumeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPartField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime MfgDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MfgLotField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double RemainingVolumeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SerialNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ShortNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipSizeField;

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler current = propertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler original = default(System.ComponentModel.PropertyChangedEventHandler);
                System.ComponentModel.PropertyChangedEventHandler updated = default(System.ComponentModel.PropertyChangedEventHandler);
                do {
                    original = current;
                    updated = (System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(original, value));
                    current = System.Threading.Interlocked.CompareExchange(ref propertyChangedField, updated, original);
                }
                while ((object)current != (object)original);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler current = propertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler original = default(System.ComponentModel.PropertyChangedEventHandler);
                System.ComponentModel.PropertyChangedEventHandler updated = default(System.ComponentModel.PropertyChangedEventHandler);
                do {
                    original = current;
                    updated = (System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(original, value));
                    current = System.Threading.Interlocked.CompareExchange(ref propertyChangedField, updated, original);
                }
                while ((object)current != (object)original);
            }
        }

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FirstUseDate {
            get {
                return this.FirstUseDateField;
            }
            set {
                if ((this.FirstUseDateField.Equals(value) == false)) {
                    this.FirstUseDateField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2878));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FullName {
            get {
                return this.FullNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FullNameField, value) == false)) {
                    this.FullNameField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2903));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double InitialVolume {
            get {
                return this.InitialVolumeField;
            }
            set {
                if ((this.InitialVolumeField.Equals(value) == false)) {
                    this.InitialVolumeField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2920));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPart {
            get {
                return this.IsPartField;
            }
            set {
                if ((this.IsPartField.Equals(value) == false)) {
                    this.IsPartField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2947));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime MfgDate {
            get {
                return this.MfgDateField;
            }
            set {
                if ((this.MfgDateField.Equals(value) == false)) {
                    this.MfgDateField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2960));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MfgLot {
            get {
                return this.MfgLotField;
            }
            set {
                if ((object.ReferenceEquals(this.MfgLotField, value) == false)) {
                    this.MfgLotField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2975));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double RemainingVolume {
            get {
                return this.RemainingVolumeField;
            }
            set {
                if ((this.RemainingVolumeField.Equals(value) == false)) {
                    this.RemainingVolumeField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2988));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.SerialNumberField, value) == false)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(3019));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShortName {
            get {
                return this.ShortNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ShortNameField, value) == false)) {
                    this.ShortNameField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(3044));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipSize {
            get {
                return this.TipSizeField;
            }
            set {
                if ((object.ReferenceEquals(this.TipSizeField, value) == false)) {
                    this.TipSizeField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(3063));
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedField;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

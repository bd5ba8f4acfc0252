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
                    updated = (System.ComponentModel.PropertyChangedEventHandler)(App.Shared.Marker162.brk(original, value));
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
                    updated = (System.ComponentModel.PropertyChangedEventHandler)(App.Shared.Marker163.brm(original, value));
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
                if ((App.Shared.Marker029.bgm(ref this.FirstUseDateField, value) == false)) {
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
                if ((App.Shared.Marker158.brc(this.FullNameField, value) == false)) {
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
                if ((App.Shared.Marker161.bri(ref this.InitialVolumeField, value) == false)) {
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
                if ((App.Shared.Marker098.bmg(ref this.IsPartField, value) == false)) {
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
                if ((App.Shared.Marker029.bgm(ref this.MfgDateField, value) == false)) {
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
                if ((App.Shared.Marker158.brc(this.MfgLotField, value) == false)) {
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
                if ((App.Shared.Marker161.bri(ref this.RemainingVolumeField, value) == false)) {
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
                if ((App.Shared.Marker158.brc(this.SerialNumberField, value) == false)) {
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
                if ((App.Shared.Marker158.brc(this.ShortNameField, value) == false)) {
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
                if ((App.Shared.Marker158.brc(this.TipSizeField, value) == false)) {
                    this.TipSizeField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(3063));
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedField;
            if ((handler != null)) {
                App.Shared.Marker164.bro(handler, this, App.Shared.Marker165.brq(propertyName));
            }
        }
    }
}

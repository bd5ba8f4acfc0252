namespace CommServer.SoloController {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ControlParam", Namespace="http://schemas.datacontract.org/2004/07/SoloController")]
    [System.SerializableAttribute()]
    public struct ControlParam : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float fValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private uint uValueField;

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
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float fValue {
            get {
                return this.fValueField;
            }
            set {
                if ((this.fValueField.Equals(value) == false)) {
                    this.fValueField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2839));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int iValue {
            get {
                return this.iValueField;
            }
            set {
                if ((this.iValueField.Equals(value) == false)) {
                    this.iValueField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2852));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint uValue {
            get {
                return this.uValueField;
            }
            set {
                if ((this.uValueField.Equals(value) == false)) {
                    this.uValueField = value;
                    this.RaisePropertyChanged(App.Shared.k.aat(2865));
                }
            }
        }

        private void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedField;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning disable 1591

namespace DalbeLia.NetworkKeystrokeServiceWS {
    
    
    // Only the members the program reads are declared: which judge's session sent the keystroke
    // and which key it was ("0"-"9", "Enter", "Backspace"). Members the server sends that are not
    // declared here are kept in ExtensionData.
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NetworkKeystroke", Namespace="http://keystrokes.example/")]
    [System.SerializableAttribute()]
    public partial class NetworkKeystroke : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private long TimeStampUtcTicsField;
        
        private string SessionIDField;
        
        private string KeystrokeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long TimeStampUtcTics {
            get {
                return this.TimeStampUtcTicsField;
            }
            set {
                if ((this.TimeStampUtcTicsField.Equals(value) != true)) {
                    this.TimeStampUtcTicsField = value;
                    this.RaisePropertyChanged("TimeStampUtcTics");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string SessionID {
            get {
                return this.SessionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.SessionIDField, value) != true)) {
                    this.SessionIDField = value;
                    this.RaisePropertyChanged("SessionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Keystroke {
            get {
                return this.KeystrokeField;
            }
            set {
                if ((object.ReferenceEquals(this.KeystrokeField, value) != true)) {
                    this.KeystrokeField = value;
                    this.RaisePropertyChanged("Keystroke");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning restore 1591

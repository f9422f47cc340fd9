#pragma warning disable 1591

namespace DalbeLia.NetworkKeystrokeServiceWS {
    
    
    // Only the member the program reads is declared. Members the server sends that are not
    // declared here are kept in ExtensionData.
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NetworkKeystroke", Namespace="http://keystrokes.example/")]
    [System.SerializableAttribute()]
    public partial class NetworkKeystroke : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private long TimeStampUtcTicsField;
        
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

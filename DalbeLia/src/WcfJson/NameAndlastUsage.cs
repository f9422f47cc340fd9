using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DalbeLia.WcfJson
{
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="NameAndlastUsage", Namespace="http://schemas.datacontract.org/2004/07/Lib3")]
    public class NameAndlastUsage : object, IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string photographerNameField;
        
        [OptionalFieldAttribute()]
        private System.DateTime timeStampUTCField;
        
        [BrowsableAttribute(false)]
        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string photographerName {
            get {
                return this.photographerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.photographerNameField, value) != true)) {
                    this.photographerNameField = value;
                    this.RaisePropertyChanged("photographerName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime timeStampUTC {
            get {
                return this.timeStampUTCField;
            }
            set {
                if ((this.timeStampUTCField.Equals(value) != true)) {
                    this.timeStampUTCField = value;
                    this.RaisePropertyChanged("timeStampUTC");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

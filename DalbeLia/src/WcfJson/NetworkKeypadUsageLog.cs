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
    [DataContractAttribute(Name="NetworkKeypadUsageLog", Namespace="http://schemas.datacontract.org/2004/07/Lib3")]
    public class NetworkKeypadUsageLog : object, IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string networkKeypadUsageLogIDField;
        
        [OptionalFieldAttribute()]
        private string orgNameField;
        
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
        public string NetworkKeypadUsageLogID {
            get {
                return this.networkKeypadUsageLogIDField;
            }
            set {
                if ((object.ReferenceEquals(this.networkKeypadUsageLogIDField, value) != true)) {
                    this.networkKeypadUsageLogIDField = value;
                    this.RaisePropertyChanged("NetworkKeypadUsageLogID");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string OrgName {
            get {
                return this.orgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.orgNameField, value) != true)) {
                    this.orgNameField = value;
                    this.RaisePropertyChanged("OrgName");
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

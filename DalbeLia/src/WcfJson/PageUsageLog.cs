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
    [DataContractAttribute(Name="PageUsageLog", Namespace="http://schemas.datacontract.org/2004/07/Lib3")]
    public class PageUsageLog : object, IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string orgNameField;
        
        [OptionalFieldAttribute()]
        private string pageNameField;
        
        [OptionalFieldAttribute()]
        private string pageUsageLogIDField;
        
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
        
        [DataMemberAttribute()]
        public string PageName {
            get {
                return this.pageNameField;
            }
            set {
                if ((object.ReferenceEquals(this.pageNameField, value) != true)) {
                    this.pageNameField = value;
                    this.RaisePropertyChanged("PageName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string PageUsageLogID {
            get {
                return this.pageUsageLogIDField;
            }
            set {
                if ((object.ReferenceEquals(this.pageUsageLogIDField, value) != true)) {
                    this.pageUsageLogIDField = value;
                    this.RaisePropertyChanged("PageUsageLogID");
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

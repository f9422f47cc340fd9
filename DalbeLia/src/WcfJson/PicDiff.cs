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
    [DataContractAttribute(Name="PicDiff", Namespace="http://schemas.datacontract.org/2004/07/Lib3")]
    public class PicDiff : object, IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private string orgNameField;
        
        [OptionalFieldAttribute()]
        private string photographerFullNameField;
        
        [OptionalFieldAttribute()]
        private string photographerLastNameField;
        
        [OptionalFieldAttribute()]
        private string submitterFirstNameField;
        
        [OptionalFieldAttribute()]
        private string submitterLastNameField;
        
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
        public string PhotographerFullName {
            get {
                return this.photographerFullNameField;
            }
            set {
                if ((object.ReferenceEquals(this.photographerFullNameField, value) != true)) {
                    this.photographerFullNameField = value;
                    this.RaisePropertyChanged("PhotographerFullName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string PhotographerLastName {
            get {
                return this.photographerLastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.photographerLastNameField, value) != true)) {
                    this.photographerLastNameField = value;
                    this.RaisePropertyChanged("PhotographerLastName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SubmitterFirstName {
            get {
                return this.submitterFirstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.submitterFirstNameField, value) != true)) {
                    this.submitterFirstNameField = value;
                    this.RaisePropertyChanged("SubmitterFirstName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SubmitterLastName {
            get {
                return this.submitterLastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.submitterLastNameField, value) != true)) {
                    this.submitterLastNameField = value;
                    this.RaisePropertyChanged("SubmitterLastName");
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

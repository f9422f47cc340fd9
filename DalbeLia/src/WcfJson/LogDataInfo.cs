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
    [DataContractAttribute(Name="LogDataInfo", Namespace="http://schemas.datacontract.org/2004/07/Lib3")]
    public class LogDataInfo : object, IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        
        [OptionalFieldAttribute()]
        private System.DateTime earliestDateUTCField;
        
        [OptionalFieldAttribute()]
        private string tableNameField;
        
        private bool isSelectedField;
        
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
        public System.DateTime earliestDateUTC {
            get {
                return this.earliestDateUTCField;
            }
            set {
                if ((this.earliestDateUTCField.Equals(value) != true)) {
                    this.earliestDateUTCField = value;
                    this.RaisePropertyChanged("earliestDateUTC");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string tableName {
            get {
                return this.tableNameField;
            }
            set {
                if ((object.ReferenceEquals(this.tableNameField, value) != true)) {
                    this.tableNameField = value;
                    this.RaisePropertyChanged("tableName");
                }
            }
        }
        
        /// <summary>
        /// Client-side selection in LogDataCleanup (bound two-way there); not part of the data
        /// contract.
        /// </summary>
        public bool isSelected {
            get {
                return this.isSelectedField;
            }
            set {
                if ((this.isSelectedField.Equals(value) != true)) {
                    this.isSelectedField = value;
                    this.RaisePropertyChanged("isSelected");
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

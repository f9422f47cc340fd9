#pragma warning disable 1591

namespace DalbeLia.WsJudging {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://judging.example/")]
    public partial class JudgeUsageLog : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string judgeUsageLogIDField;
        
        private string orgNameField;
        
        /// <remarks/>
        public string JudgeUsageLogID {
            get {
                return this.judgeUsageLogIDField;
            }
            set {
                this.judgeUsageLogIDField = value;
                this.RaisePropertyChanged("JudgeUsageLogID");
            }
        }
        
        /// <remarks/>
        public string OrgName {
            get {
                return this.orgNameField;
            }
            set {
                this.orgNameField = value;
                this.RaisePropertyChanged("OrgName");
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

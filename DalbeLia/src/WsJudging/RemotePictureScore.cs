#pragma warning disable 1591

namespace DalbeLia.WsJudging {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://judging.example/")]
    public partial class RemotePictureScore : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string pictureIDField;
        
        private string judgeEmailField;
        
        private int numericScoreField;
        
        private bool isDisqualifiedField;
        
        private string commentsField;
        
        private string awardNameField;
        
        /// <remarks/>
        public string PictureID {
            get {
                return this.pictureIDField;
            }
            set {
                this.pictureIDField = value;
                this.RaisePropertyChanged("PictureID");
            }
        }
        
        /// <remarks/>
        public string JudgeEmail {
            get {
                return this.judgeEmailField;
            }
            set {
                this.judgeEmailField = value;
                this.RaisePropertyChanged("JudgeEmail");
            }
        }
        
        /// <remarks/>
        public int NumericScore {
            get {
                return this.numericScoreField;
            }
            set {
                this.numericScoreField = value;
                this.RaisePropertyChanged("NumericScore");
            }
        }
        
        /// <remarks/>
        public bool IsDisqualified {
            get {
                return this.isDisqualifiedField;
            }
            set {
                this.isDisqualifiedField = value;
                this.RaisePropertyChanged("IsDisqualified");
            }
        }
        
        /// <remarks/>
        public string Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
                this.RaisePropertyChanged("Comments");
            }
        }
        
        /// <remarks/>
        public string AwardName {
            get {
                return this.awardNameField;
            }
            set {
                this.awardNameField = value;
                this.RaisePropertyChanged("AwardName");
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

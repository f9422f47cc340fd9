#pragma warning disable 1591

namespace DalbeLia.WsJudging {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://judging.example/")]
    public partial class ContestRemoteInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string contestIDField;
        
        private string contestNameField;
        
        private string orgNameField;
        
        private long contestDateUtcTicksField;
        
        private long judgingStartDateUtcTicksField;
        
        private long judgingEndDateUtcTicksField;
        
        private string judgeEmailsField;
        
        private int commentMinLengthField;
        
        private int commentMaxLengthField;
        
        private string awardNamesStringField;
        
        private bool allowJudgeToAssignAwardField;
        
        private bool allowJudgeToSeeTitlesField;
        
        private int numPicturesField;
        
        /// <remarks/>
        public string ContestID {
            get {
                return this.contestIDField;
            }
            set {
                this.contestIDField = value;
                this.RaisePropertyChanged("ContestID");
            }
        }
        
        /// <remarks/>
        public string ContestName {
            get {
                return this.contestNameField;
            }
            set {
                this.contestNameField = value;
                this.RaisePropertyChanged("ContestName");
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
        
        /// <remarks/>
        public long ContestDateUtcTicks {
            get {
                return this.contestDateUtcTicksField;
            }
            set {
                this.contestDateUtcTicksField = value;
                this.RaisePropertyChanged("ContestDateUtcTicks");
            }
        }
        
        /// <remarks/>
        public long JudgingStartDateUtcTicks {
            get {
                return this.judgingStartDateUtcTicksField;
            }
            set {
                this.judgingStartDateUtcTicksField = value;
                this.RaisePropertyChanged("JudgingStartDateUtcTicks");
            }
        }
        
        /// <remarks/>
        public long JudgingEndDateUtcTicks {
            get {
                return this.judgingEndDateUtcTicksField;
            }
            set {
                this.judgingEndDateUtcTicksField = value;
                this.RaisePropertyChanged("JudgingEndDateUtcTicks");
            }
        }
        
        /// <remarks/>
        public string JudgeEmails {
            get {
                return this.judgeEmailsField;
            }
            set {
                this.judgeEmailsField = value;
                this.RaisePropertyChanged("JudgeEmails");
            }
        }
        
        /// <remarks/>
        public int CommentMinLength {
            get {
                return this.commentMinLengthField;
            }
            set {
                this.commentMinLengthField = value;
                this.RaisePropertyChanged("CommentMinLength");
            }
        }
        
        /// <remarks/>
        public int CommentMaxLength {
            get {
                return this.commentMaxLengthField;
            }
            set {
                this.commentMaxLengthField = value;
                this.RaisePropertyChanged("CommentMaxLength");
            }
        }
        
        /// <remarks/>
        public string AwardNamesString {
            get {
                return this.awardNamesStringField;
            }
            set {
                this.awardNamesStringField = value;
                this.RaisePropertyChanged("AwardNamesString");
            }
        }
        
        /// <remarks/>
        public bool AllowJudgeToAssignAward {
            get {
                return this.allowJudgeToAssignAwardField;
            }
            set {
                this.allowJudgeToAssignAwardField = value;
                this.RaisePropertyChanged("AllowJudgeToAssignAward");
            }
        }
        
        /// <remarks/>
        public bool AllowJudgeToSeeTitles {
            get {
                return this.allowJudgeToSeeTitlesField;
            }
            set {
                this.allowJudgeToSeeTitlesField = value;
                this.RaisePropertyChanged("AllowJudgeToSeeTitles");
            }
        }
        
        /// <remarks/>
        public int NumPictures {
            get {
                return this.numPicturesField;
            }
            set {
                this.numPicturesField = value;
                this.RaisePropertyChanged("NumPictures");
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

#pragma warning disable 1591

namespace DalbeLia.NetworkKeystrokeServiceWS {
    
    
    // The two members the scoring window reads: which judge's session sent the keystroke and
    // which key it was ("0"-"9", "Enter", "Backspace"). They are ordered after TimeStampUtcTics.
    public partial class NetworkKeystroke {
        
        private string SessionIDField;
        
        private string KeystrokeField;
        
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
    }
}

#pragma warning restore 1591

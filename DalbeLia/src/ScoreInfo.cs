/*
 * Holds one record of contest and judge values (strings, a tick count and three picture counts)
 * that WPF bindings can follow. Each setter compares the incoming value with its backing field
 * and, only when they differ, stores it and calls OnPropertyChanged, which raises PropertyChanged
 * with the property's name. Re-assigning an equal value raises nothing.
 */
using System.ComponentModel;

namespace DalbeLia {
    public class ScoreInfo : INotifyPropertyChanged {
        private string _ContestID = string.Empty;
        public string ContestID {
            get { return _ContestID; }
            set {
                // String != compares contents, not references, so assigning an equal string raises
                // no event, while changing between null and the empty string does.
                if (value != _ContestID) {
                    _ContestID = value;
                    OnPropertyChanged("ContestID");
                }
            }
        }

        private string _JudgeEmail = string.Empty;
        public string JudgeEmail {
            get { return _JudgeEmail; }
            set {
                if (value != _JudgeEmail) {
                    _JudgeEmail = value;
                    OnPropertyChanged("JudgeEmail");
                }
            }
        }

        private string _JudgeFullName = string.Empty;
        public string JudgeFullName {
            get { return _JudgeFullName; }
            set {
                if (value != _JudgeFullName) {
                    _JudgeFullName = value;
                    OnPropertyChanged("JudgeFullName");
                }
            }
        }


        /// <summary>
        /// This is a raw tick count (100-nanosecond units), zero by default; nothing here converts
        /// or checks a time zone, so callers must supply ticks already in UTC.
        /// </summary>
        private long _LastLoginUtcTicks = 0;
        public long LastLoginUtcTicks {
            get { return _LastLoginUtcTicks; }
            set {
                if (value != _LastLoginUtcTicks) {
                    _LastLoginUtcTicks = value;
                    OnPropertyChanged("LastLoginUtcTicks");
                }
            }
        }

        private int _TotalPictureCount = 0;
        public int TotalPictureCount {
            get { return _TotalPictureCount; }
            set {
                if (value != _TotalPictureCount) {
                    _TotalPictureCount = value;
                    OnPropertyChanged("TotalPictureCount");
                }
            }
        }

        private int _ScoredPictureCount = 0;
        public int ScoredPictureCount {
            get { return _ScoredPictureCount; }
            set {
                if (value != _ScoredPictureCount) {
                    _ScoredPictureCount = value;
                    OnPropertyChanged("ScoredPictureCount");
                }
            }
        }


        /// <summary>
        /// The three counts are set independently; nothing in this class keeps ScoredPictureCount
        /// plus UnscoredPictureCount equal to TotalPictureCount.
        /// </summary>
        private int _UnscoredPictureCount = 0;
        public int UnscoredPictureCount {
            get { return _UnscoredPictureCount; }
            set {
                if (value != _UnscoredPictureCount) {
                    _UnscoredPictureCount = value;
                    OnPropertyChanged("UnscoredPictureCount");
                }
            }
        }
        /// <summary>
        /// Stays null until a handler subscribes, which is why OnPropertyChanged tests it first.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string PropertyName) {
            // The name strings are literals, so renaming a property without updating its string
            // leaves bindings listening for a name that is never raised.
            if (null != PropertyChanged) {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}

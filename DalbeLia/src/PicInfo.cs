using System;
using GalaSoft.MvvmLight;

namespace DalbeLia
{
    /// <summary>
    /// Bindable picture record. Each setter compares, raises PropertyChanging, stores, then raises
    /// PropertyChanged, so assigning the current value raises no events.
    /// </summary>
    public class PicInfo : ObservableObject
    {

        #region PictureID
        /// <summary>
        /// The <see cref="PictureID" /> property's name.
        /// </summary>
        public const string PictureIDPropertyName = "PictureID";

        /// <summary>
        /// Strings start empty rather than null, so bindings and concatenation see "" until a value
        /// is set.
        /// </summary>
        private string _PictureID = String.Empty;

        /// <summary>
        /// Sets and gets the PictureID property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string PictureID
        {
            get
            {
                return _PictureID;
            }

            set
            {
                // Strings compare by value here, so assigning an equal string raises nothing.
                if (_PictureID != value)
                {
                    // Raised before the field changes, so listeners can still read the old value.
                    RaisePropertyChanging(PictureIDPropertyName);
                    _PictureID = value;
                    RaisePropertyChanged(PictureIDPropertyName);
                }
            }
        }
        #endregion

        #region PictureSizeString
        /// <summary>
        /// The <see cref="PictureSizeString" /> property's name.
        /// </summary>
        public const string PictureSizeStringPropertyName = "PictureSizeString";

        private string _PictureSizeString = String.Empty;

        /// <summary>
        /// Sets and gets the PictureSizeString property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string PictureSizeString
        {
            get
            {
                return _PictureSizeString;
            }

            set
            {
                if (_PictureSizeString != value)
                {
                    RaisePropertyChanging(PictureSizeStringPropertyName);
                    _PictureSizeString = value;
                    RaisePropertyChanged(PictureSizeStringPropertyName);
                }
            }
        }
        #endregion

        #region ContestID
        /// <summary>
        /// The <see cref="ContestID" /> property's name.
        /// </summary>
        public const string ContestIDPropertyName = "ContestID";

        private string _ContestID = String.Empty;

        /// <summary>
        /// Sets and gets the ContestID property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string ContestID
        {
            get
            {
                return _ContestID;
            }

            set
            {
                if (_ContestID != value)
                {
                    RaisePropertyChanging(ContestIDPropertyName);
                    _ContestID = value;
                    RaisePropertyChanged(ContestIDPropertyName);
                }
            }
        }
        #endregion

        #region ContestName
        /// <summary>
        /// The <see cref="ContestName" /> property's name.
        /// </summary>
        public const string ContestNamePropertyName = "ContestName";

        private string _ContestName = String.Empty;

        /// <summary>
        /// Sets and gets the ContestName property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string ContestName
        {
            get
            {
                return _ContestName;
            }

            set
            {
                if (_ContestName != value)
                {
                    RaisePropertyChanging(ContestNamePropertyName);
                    _ContestName = value;
                    RaisePropertyChanged(ContestNamePropertyName);
                }
            }
        }
        #endregion

        #region ContestDate
        /// <summary>
        /// The <see cref="ContestDate" /> property's name.
        /// </summary>
        public const string ContestDatePropertyName = "ContestDate";

        /// <summary>
        /// Defaults to the local date at midnight on the day the object is created.
        /// </summary>
        private DateTime _ContestDate = DateTime.Today;

        /// <summary>
        /// Sets and gets the ContestDate property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime ContestDate
        {
            get
            {
                return _ContestDate;
            }

            set
            {
                // DateTime equality compares ticks, so the same date with a different time of day
                // counts as a change.
                if (_ContestDate != value)
                {
                    RaisePropertyChanging(ContestDatePropertyName);
                    _ContestDate = value;
                    RaisePropertyChanged(ContestDatePropertyName);
                }
            }
        }
        #endregion

        #region Title
        /// <summary>
        /// The <see cref="Title" /> property's name.
        /// </summary>
        public const string TitlePropertyName = "Title";

        private string _Title = String.Empty;

        /// <summary>
        /// Sets and gets the Title property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string Title
        {
            get
            {
                return _Title;
            }

            set
            {
                if (_Title != value)
                {
                    RaisePropertyChanging(TitlePropertyName);
                    _Title = value;
                    RaisePropertyChanged(TitlePropertyName);
                }
            }
        }
        #endregion

        #region PhotographerFirstName
        /// <summary>
        /// The <see cref="PhotographerFirstName" /> property's name.
        /// </summary>
        public const string PhotographerFirstNamePropertyName = "PhotographerFirstName";

        private string _PhotographerFirstName = String.Empty;

        /// <summary>
        /// Sets and gets the PhotographerFirstName property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string PhotographerFirstName
        {
            get
            {
                return _PhotographerFirstName;
            }

            set
            {
                if (_PhotographerFirstName != value)
                {
                    RaisePropertyChanging(PhotographerFirstNamePropertyName);
                    _PhotographerFirstName = value;
                    RaisePropertyChanged(PhotographerFirstNamePropertyName);
                    // PhotographerFullName has no field or setter, so each name it is built from
                    // must announce its change here.
                    RaisePropertyChanged("PhotographerFullName");
                }
            }
        }
        #endregion

        #region PhotographerLastName
        /// <summary>
        /// The <see cref="PhotographerLastName" /> property's name.
        /// </summary>
        public const string PhotographerLastNamePropertyName = "PhotographerLastName";

        private string _PhotographerLastName = String.Empty;

        /// <summary>
        /// Sets and gets the PhotographerLastName property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string PhotographerLastName
        {
            get
            {
                return _PhotographerLastName;
            }

            set
            {
                if (_PhotographerLastName != value)
                {
                    RaisePropertyChanging(PhotographerLastNamePropertyName);
                    _PhotographerLastName = value;
                    RaisePropertyChanged(PhotographerLastNamePropertyName);
                    // Needed for the same reason as in PhotographerFirstName.
                    RaisePropertyChanged("PhotographerFullName");
                }
            }
        }
        #endregion

        #region ClubAssignedID
        /// <summary>
        /// The <see cref="ClubAssignedID" /> property's name.
        /// </summary>
        public const string ClubAssignedIDPropertyName = "ClubAssignedID";

        private string _ClubAssignedID = String.Empty;

        /// <summary>
        /// Sets and gets the ClubAssignedID property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string ClubAssignedID
        {
            get
            {
                return _ClubAssignedID;
            }

            set
            {
                if (_ClubAssignedID != value)
                {
                    RaisePropertyChanging(ClubAssignedIDPropertyName);
                    _ClubAssignedID = value;
                    RaisePropertyChanged(ClubAssignedIDPropertyName);
                }
            }
        }
        #endregion

        /// <summary>
        /// Computed on every read. Empty names give a single space, and one empty name leaves a
        /// leading or trailing space.
        /// </summary>
        public string PhotographerFullName { get { return PhotographerFirstName + " " + PhotographerLastName; } }

        #region UploadedByUserProfileID
        /// <summary>
        /// The <see cref="UploadedByUserProfileID" /> property's name.
        /// </summary>
        public const string UploadedByUserProfileIDPropertyName = "UploadedByUserProfileID";

        private string _UploadedByUserProfileID = String.Empty;

        /// <summary>
        /// Sets and gets the UploadedByUserProfileID property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string UploadedByUserProfileID
        {
            get
            {
                return _UploadedByUserProfileID;
            }

            set
            {
                if (_UploadedByUserProfileID != value)
                {
                    RaisePropertyChanging(UploadedByUserProfileIDPropertyName);
                    _UploadedByUserProfileID = value;
                    RaisePropertyChanged(UploadedByUserProfileIDPropertyName);
                }
            }
        }
        #endregion

        #region OrgName
        /// <summary>
        /// The <see cref="OrgName" /> property's name.
        /// </summary>
        public const string OrgNamePropertyName = "OrgName";

        private string _OrgName = String.Empty;

        /// <summary>
        /// Sets and gets the OrgName property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string OrgName
        {
            get
            {
                return _OrgName;
            }

            set
            {
                if (_OrgName != value)
                {
                    RaisePropertyChanging(OrgNamePropertyName);
                    _OrgName = value;
                    RaisePropertyChanged(OrgNamePropertyName);
                }
            }
        }
        #endregion

        #region Score
        /// <summary>
        /// The <see cref="Score" /> property's name.
        /// </summary>
        public const string ScorePropertyName = "Score";

        /// <summary>
        /// The only property that starts null, so bindings to Score's members show nothing until
        /// one is assigned.
        /// </summary>
        private Model.Score _Score = null;

        /// <summary>
        /// Sets and gets the Score property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Model.Score Score
        {
            get
            {
                return _Score;
            }

            set
            {
                // Only assigning a Score is observed. Changes made inside the current Score raise
                // no event from this property.
                if (_Score != value)
                {
                    RaisePropertyChanging(ScorePropertyName);
                    _Score = value;
                    RaisePropertyChanged(ScorePropertyName);
                }
            }
        }
        #endregion

        #region ClassesString
        /// <summary>
        /// The <see cref="ClassesString" /> property's name.
        /// </summary>
        public const string ClassesStringPropertyName = "ClassesString";

        private string _ClassesString = String.Empty;

        /// <summary>
        /// Sets and gets the ClassesString property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string ClassesString
        {
            get
            {
                return _ClassesString;
            }

            set
            {
                if (_ClassesString != value)
                {
                    RaisePropertyChanging(ClassesStringPropertyName);
                    _ClassesString = value;
                    RaisePropertyChanged(ClassesStringPropertyName);
                }
            }
        }
        #endregion

        #region DisplayOrder
        /// <summary>
        /// The <see cref="DisplayOrder" /> property's name.
        /// </summary>
        public const string DisplayOrderPropertyName = "DisplayOrder";

        /// <summary>
        /// Starts at 0 for every new instance.
        /// </summary>
        private int _DisplayOrder = 0;
        /// <summary>
        /// Sets and gets the DisplayOrder property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int DisplayOrder
        {
            get
            {
                return _DisplayOrder;
            }

            set
            {
                if (_DisplayOrder != value)
                {
                    RaisePropertyChanging(DisplayOrderPropertyName);
                    _DisplayOrder = value;
                    RaisePropertyChanged(DisplayOrderPropertyName);
                }
            }
        }
        #endregion

    }

}

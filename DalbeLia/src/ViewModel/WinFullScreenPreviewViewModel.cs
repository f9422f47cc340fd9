using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using DalbeLia.Model;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// View model of WinFullScreenPreviewView. The opener hands it a collection view of pictures
    /// whose current item is the picture to show first; next and previous move that current item,
    /// and the picture shown always follows it.
    /// </summary>
    public class WinFullScreenPreviewViewModel : ViewModelBase
    {
        /// <summary>
        /// The name WinFullScreenPreviewView checks in AnimationMessage and CloseWindowMessage.
        /// </summary>
        public const string ViewName = "WinFullScreenPreviewView";

        #region Properties

        public const string PicturesViewPropertyName = "PicturesView";
        private ICollectionView _PicturesView = null;
        /// <summary>
        /// Pictures to browse (PictureWithContest items from both openers). The view may be shared
        /// with the opener's list, so moving its current item here moves it there too.
        /// </summary>
        public ICollectionView PicturesView
        {
            get
            {
                return _PicturesView;
            }

            set
            {
                if (_PicturesView == value)
                    return;
                if (_PicturesView != null)
                    _PicturesView.CurrentChanged -= onCurrentChanged;
                RaisePropertyChanging(PicturesViewPropertyName);
                _PicturesView = value;
                RaisePropertyChanged(PicturesViewPropertyName);
                if (_PicturesView != null)
                    _PicturesView.CurrentChanged += onCurrentChanged;
                showCurrentPicture();
            }
        }

        public const string CurrentPicturePathPropertyName = "CurrentPicturePath";
        private string _CurrentPicturePath = null;
        /// <summary>
        /// Full path of the current picture's jpg.
        /// </summary>
        public string CurrentPicturePath
        {
            get
            {
                return _CurrentPicturePath;
            }

            private set
            {
                if (_CurrentPicturePath == value)
                    return;
                RaisePropertyChanging(CurrentPicturePathPropertyName);
                _CurrentPicturePath = value;
                RaisePropertyChanged(CurrentPicturePathPropertyName);
            }
        }

        public const string CurrentImagePropertyName = "CurrentImage";
        private BitmapImage _CurrentImage = null;
        /// <summary>
        /// The current picture's jpg, read fully into memory so the file is not kept open.
        /// </summary>
        public BitmapImage CurrentImage
        {
            get
            {
                return _CurrentImage;
            }

            private set
            {
                if (_CurrentImage == value)
                    return;
                RaisePropertyChanging(CurrentImagePropertyName);
                _CurrentImage = value;
                RaisePropertyChanged(CurrentImagePropertyName);
            }
        }

        #endregion

        #region Commands

        private RelayCommand _NextCommand;
        public RelayCommand NextCommand
        {
            get
            {
                return _NextCommand
                    ?? (_NextCommand = new RelayCommand(
                    () =>
                    {
                        if (canMoveNext())
                            PicturesView.MoveCurrentToNext();
                    },
                    canMoveNext));
            }
        }

        private RelayCommand _PreviousCommand;
        public RelayCommand PreviousCommand
        {
            get
            {
                return _PreviousCommand
                    ?? (_PreviousCommand = new RelayCommand(
                    () =>
                    {
                        if (canMovePrevious())
                            PicturesView.MoveCurrentToPrevious();
                    },
                    canMovePrevious));
            }
        }

        private RelayCommand _CloseCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _CloseCommand
                    ?? (_CloseCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send<CloseWindowMessage>(new CloseWindowMessage(ViewName));
                    }));
            }
        }

        private RelayCommand _ClosedCommand;
        /// <summary>
        /// Run when the window has closed: stops following the (possibly shared) collection view,
        /// so a later move of its current item neither loads pictures here nor animates another
        /// preview window.
        /// </summary>
        public RelayCommand ClosedCommand
        {
            get
            {
                return _ClosedCommand
                    ?? (_ClosedCommand = new RelayCommand(
                    () =>
                    {
                        PicturesView = null;
                    }));
            }
        }

        #endregion

        public WinFullScreenPreviewViewModel()
        {
        }

        private void onCurrentChanged(object sender, EventArgs e)
        {
            showCurrentPicture();
        }

        private void showCurrentPicture()
        {
            Picture picture = (PicturesView == null) ? null : PicturesView.CurrentItem as Picture;
            CurrentPicturePath = picturePath(picture);

            BitmapImage image = null;
            if (!string.IsNullOrEmpty(CurrentPicturePath) && File.Exists(CurrentPicturePath))
            {
                try
                {
                    image = PictureUtils.getBitMapImage(CurrentPicturePath);
                }
                catch
                {
                    // An unreadable file shows no picture rather than breaking the preview.
                    image = null;
                }
            }
            CurrentImage = image;

            NextCommand.RaiseCanExecuteChanged();
            PreviousCommand.RaiseCanExecuteChanged();

            // The view fades the new picture in.
            if (picture != null)
                Messenger.Default.Send<AnimationMessage>(new AnimationMessage(ViewName));
        }

        /// <summary>
        /// A PictureWithContest knows its own jpg; a plain Picture is taken to belong to the
        /// current contest.
        /// </summary>
        private static string picturePath(Picture picture)
        {
            if (picture == null)
                return null;
            PictureWithContest pwc = picture as PictureWithContest;
            if (pwc != null && pwc.Contest != null)
                return pwc.ImagePath;
            Contest contest = DataService.ds.CurrentContest;
            if (contest == null)
                return null;
            return Utils.PicturePathJpg(contest.ContestID, picture.PictureID);
        }

        private int pictureCount()
        {
            if (PicturesView == null)
                return 0;
            CollectionView cv = PicturesView as CollectionView;
            return (cv != null) ? cv.Count : PicturesView.Cast<object>().Count();
        }

        private bool canMoveNext()
        {
            return PicturesView != null && PicturesView.CurrentPosition < pictureCount() - 1;
        }

        private bool canMovePrevious()
        {
            return PicturesView != null && PicturesView.CurrentPosition > 0;
        }
    }
}

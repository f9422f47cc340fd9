/*
 * Lists the pictures entered by one photographer in the current organization's contests that fall
 * within a date range, as a WPF user control bound to its own dependency properties. Changing
 * either date rebuilds the photographer list from the pictures on disk and reselects the previous
 * photographer by full name. Each change of the selected photographer, the winners-only flag or
 * the score filter rebuilds the picture list through loadPictures. The dates are first set on
 * Loaded to the span of all the organization's contests. Clicking a picture opens a modal
 * full-screen preview positioned on that picture.
 */
using DalbeLia.Model;
using DalbeLia.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DalbeLia {
    /// <summary>
    /// Interaction logic for ViewPicturesByPhotographer.xaml
    /// </summary>
    public partial class ViewPicturesByPhotographer : UserControl {
        /// <summary>
        /// Taken from DataService.ds in the constructor and used for prefs, the contest cache and
        /// the current organization.
        /// </summary>
        private readonly IDataService dataService;

        public Prefs prefs {
            get { return (Prefs)GetValue(prefsProperty); }
            set { SetValue(prefsProperty, value); }
        }
        public static readonly DependencyProperty prefsProperty =
            DependencyProperty.Register("prefs", typeof(Prefs), typeof(ViewPicturesByPhotographer), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// loadPictures compares each picture's PhotographerFullName with FullName, so a
        /// photographer only gets pictures whose stored full name equals first name, one space,
        /// then last name.
        /// </summary>
        public class Photographer : DependencyObject {
            public string FirstName {
                get { return (string)GetValue(FirstNameProperty); }
                set { SetValue(FirstNameProperty, value); }
            }
            public static readonly DependencyProperty FirstNameProperty =
                DependencyProperty.Register("FirstName", typeof(string), typeof(Photographer), new FrameworkPropertyMetadata(string.Empty));

            public string LastName {
                get { return (string)GetValue(LastNameProperty); }
                set { SetValue(LastNameProperty, value); }
            }
            public static readonly DependencyProperty LastNameProperty =
                DependencyProperty.Register("LastName", typeof(string), typeof(Photographer), new FrameworkPropertyMetadata(string.Empty));

            /// <summary>
            /// Computed on every read and not a dependency property, so bindings get no change
            /// notice; "Ann" and "Lee" give "Ann Lee", and two empty names give a single space.
            /// </summary>
            public string FullName { get { return FirstName + " " + LastName; } }
        }

        public DateTime startDate {
            get { return (DateTime)GetValue(startDateProperty); }
            set { SetValue(startDateProperty, value); }
        }
        /// <summary>
        /// The default is evaluated once, when the type's static fields are initialized, and is
        /// replaced by setDates on Loaded.
        /// </summary>
        public static readonly DependencyProperty startDateProperty =
            DependencyProperty.Register("startDate", typeof(DateTime), typeof(ViewPicturesByPhotographer), new FrameworkPropertyMetadata(DateTime.Today.AddMonths(-1),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnstartDateChanged));
        private static void OnstartDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as ViewPicturesByPhotographer).OnstartDateChanged(e); }
        /// <summary>
        /// WPF calls this only when the value really changes, so setDates starting and ending the
        /// range runs loadPhotographers up to twice.
        /// </summary>
        protected virtual void OnstartDateChanged(DependencyPropertyChangedEventArgs e) {
            loadPhotographers();
        }

        public DateTime endDate {
            get { return (DateTime)GetValue(endDateProperty); }
            set { SetValue(endDateProperty, value); }
        }
        public static readonly DependencyProperty endDateProperty =
            DependencyProperty.Register("endDate", typeof(DateTime), typeof(ViewPicturesByPhotographer), new FrameworkPropertyMetadata(DateTime.Today,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnendDateChanged));
        private static void OnendDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as ViewPicturesByPhotographer).OnendDateChanged(e); }
        protected virtual void OnendDateChanged(DependencyPropertyChangedEventArgs e) {
            loadPhotographers();
        }

        public ObservableCollection<Photographer> Photographers {
            get { return (ObservableCollection<Photographer>)GetValue(PhotographersProperty); }
            set { SetValue(PhotographersProperty, value); }
        }
        public static readonly DependencyProperty PhotographersProperty =
            DependencyProperty.Register("Photographers", typeof(ObservableCollection<Photographer>), typeof(ViewPicturesByPhotographer),
                new FrameworkPropertyMetadata((ObservableCollection<Photographer>)null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPhotographersChanged));

        private static void OnPhotographersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as ViewPicturesByPhotographer).OnPhotographersChanged(e); }
        protected virtual void OnPhotographersChanged(DependencyPropertyChangedEventArgs e) {
            // The shown code never assigns null here, so the popup only appears if something else
            // does.
            if (e.NewValue == null) WinPopupMessage.Show("Photographers set to null", WinPopupButtons.OK, false);
        }

        public Photographer SelectedPhotographer {
            get { return (Photographer)GetValue(SelectedPhotographerProperty); }
            set { SetValue(SelectedPhotographerProperty, value); }
        }
        public static readonly DependencyProperty SelectedPhotographerProperty =
            DependencyProperty.Register("SelectedPhotographer", typeof(Photographer), typeof(ViewPicturesByPhotographer),
                new FrameworkPropertyMetadata((Photographer)null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedPhotographerChanged));

        private static void OnSelectedPhotographerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as ViewPicturesByPhotographer).OnSelectedPhotographerChanged(e); }
        /// <summary>
        /// loadPhotographers assigns null when the previous name is absent from the new range; that
        /// shows the popup, and loadPictures then nulls Pictures, which in turn shows its own
        /// popup.
        /// </summary>
        protected virtual void OnSelectedPhotographerChanged(DependencyPropertyChangedEventArgs e) {
            if (e.NewValue == null) WinPopupMessage.Show("SelectedPhotographer set to null", WinPopupButtons.OK, false);
            loadPictures();
        }

        public ObservableCollection<PictureWithContest> Pictures {
            get { return (ObservableCollection<PictureWithContest>)GetValue(PicturesProperty); }
            set { SetValue(PicturesProperty, value); }
        }
        public static readonly DependencyProperty PicturesProperty =
            DependencyProperty.Register("Pictures", typeof(ObservableCollection<PictureWithContest>), typeof(ViewPicturesByPhotographer),
                new FrameworkPropertyMetadata((ObservableCollection<PictureWithContest>)null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPicturesChanged));
        private static void OnPicturesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as ViewPicturesByPhotographer).OnPicturesChanged(e); }
        protected virtual void OnPicturesChanged(DependencyPropertyChangedEventArgs e) {
            if (e.NewValue == null) WinPopupMessage.Show("Pictures set to null", WinPopupButtons.OK, false);
        }

        public bool winnersOnly {
            get { return (bool)GetValue(winnersOnlyProperty); }
            set { SetValue(winnersOnlyProperty, value); }
        }
        public static readonly DependencyProperty winnersOnlyProperty =
            DependencyProperty.Register("winnersOnly", typeof(bool), typeof(ViewPicturesByPhotographer), new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnwinnersOnlyChanged));
        private static void OnwinnersOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as ViewPicturesByPhotographer).OnwinnersOnlyChanged(e); }
        protected virtual void OnwinnersOnlyChanged(DependencyPropertyChangedEventArgs e) {
            // Toggling the flag re-filters immediately; with true, only pictures whose award name
            // is non-empty remain.
            loadPictures();
        }

        public BitmapImage imgSrc {
            get { return (BitmapImage)GetValue(imgSrcProperty); }
            set { SetValue(imgSrcProperty, value); }
        }
        public static readonly DependencyProperty imgSrcProperty =
            DependencyProperty.Register("imgSrc", typeof(BitmapImage), typeof(ViewPicturesByPhotographer), new FrameworkPropertyMetadata(null));

        public ViewPicturesByPhotographer() {
            // Must run before the next lines, since Content is the root element that
            // InitializeComponent creates.
            this.InitializeComponent();

            this.dataService = DataService.ds;
            this.prefs = this.dataService.GetPrefs();
            (this.Content as FrameworkElement).DataContext = this;
            // Deferred to Loaded; the date changes it makes then drive the first photographer and
            // picture loads.
            Loaded += (s, e) => { setDates(); };
        }

        public string scoreType {
            get { return (string)GetValue(scoreTypeProperty); }
            set { SetValue(scoreTypeProperty, value); }
        }
        /// <summary>
        /// Only "Scored" and "Unscored" filter in loadPictures; "All" and any other string keep
        /// every picture.
        /// </summary>
        public static readonly DependencyProperty scoreTypeProperty =
            DependencyProperty.Register("scoreType", typeof(string), typeof(ViewPicturesByPhotographer), new FrameworkPropertyMetadata("All"));



        private void loadPictures() {
            // With no photographer, the list is cleared rather than showing everyone's pictures.
            if (SelectedPhotographer == null) {
                Pictures = null;
                return;
            }
            List<PictureWithContest> pw = new List<PictureWithContest>();
            // Both date bounds are inclusive, and contests of other organizations are skipped; the
            // pictures of each contest are read from disk on every call.
            foreach (Contest c in dataService.GetContestsFromCache().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && Utils.DateNumberToDate(cc.ContestDateNumber) >= startDate && Utils.DateNumberToDate(cc.ContestDateNumber) <= endDate)) {
                IEnumerable<Picture> pics = Picture.GetPicturesFromDisk(c.ContestID).Where(pp => pp.PhotographerFullName == SelectedPhotographer.FullName && (!winnersOnly || pp.Score.Award.AwardName.Length != 0));
                switch (scoreType) {
                    // A score whose short string is "None" counts as unscored, so Scored and
                    // Unscored split the pictures into two complementary sets.
                    case "Scored": pics = pics.Where(pp => pp.Score.ToShortString() != "None"); break;
                    case "Unscored": pics = pics.Where(pp => pp.Score.ToShortString() == "None"); break;
                }
                foreach (Picture p in pics) {
                    // Each picture is paired with its contest so the list can show and sort by
                    // contest data.
                    PictureWithContest pwc = new PictureWithContest { Contest = c };
                    DataUtils.CopyObject(p, pwc);
                    pw.Add(pwc);
                }
            }
            // Newest contest first; contests on the same date are ordered by name, A before B, and
            // pictures within one contest keep their disk order.
            Pictures = new ObservableCollection<PictureWithContest>(pw.OrderByDescending(p => p.Contest.ContestDateNumber).ThenBy(p => p.Contest.ContestName));
        }

        private void loadPhotographers() {
            // Only the name is kept, because the rebuilt list holds new Photographer objects and
            // the old reference can never match.
            string s = SelectedPhotographer == null ? string.Empty : SelectedPhotographer.FullName;
            Dictionary<string, Photographer> photogs = new Dictionary<string, Photographer>();
            foreach (Contest c in dataService.GetContestsFromCache().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && Utils.DateNumberToDate(cc.ContestDateNumber) >= startDate && Utils.DateNumberToDate(cc.ContestDateNumber) <= endDate)) {
                foreach (Picture p in Picture.GetPicturesFromDisk(c.ContestID).Select(pp => pp)) {
                    // Photographers are keyed by the picture's full name, so the first picture
                    // seen supplies the first and last name for all later duplicates.
                    if (!photogs.ContainsKey(p.PhotographerFullName)) photogs.Add(p.PhotographerFullName, new Photographer { FirstName = p.PhotographerFirstName, LastName = p.PhotographerLastName });
                }
            }
            // Sorted by last name only; photographers with the same last name are not ordered by
            // first name.
            Photographers = new ObservableCollection<Photographer>(photogs.Values.OrderBy(p => p.LastName));
            // Photographer is a DependencyObject, whose equality is by reference, so even the same
            // name yields a new object, fires the selection callback and reloads the pictures.
            SelectedPhotographer = Photographers.Where(p => p.FullName == s).FirstOrDefault();
        }

        private void setDates() {
            try {
                // Min and Max throw when the organization has no contests, and the empty catch
                // then leaves both dates at their previous values; startDate is set first, so the
                // range can be briefly empty or inverted until endDate follows.
                this.startDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName).Select(cc => cc.ContestDateNumber).Min());
                this.endDate = Utils.DateNumberToDate(dataService.GetContestsFromCache().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName).Select(cc => cc.ContestDateNumber).Max());
            }catch { }
        }
        private void doSelectScored(object sender, ExecutedRoutedEventArgs e) {
            // The command parameter picks the filter; a null or non-string parameter falls back to
            // "All".
            scoreType = e.Parameter as string ?? "All";
            loadPictures();
        }

        private void doShowFullScreenPicture(object sender, MouseButtonEventArgs e) {
            WinFullScreenPreviewView w = new WinFullScreenPreviewView();
            w.Owner = App.Current.MainWindow;
            PictureWithContest currentPicture = null;
            // The preview gets its own copy, so moving its current item does not move the current
            // item of this control's list.
            ObservableCollection<PictureWithContest> newPictures = new ObservableCollection<PictureWithContest>();
            foreach (PictureWithContest p in Pictures) {
                newPictures.Add(p);
                // The clicked element's DataContext is matched by reference to find the picture
                // the preview opens on.
                if (p == (e.Source as FrameworkElement).DataContext) {
                    currentPicture = p;
                }
            }
            ICollectionView pw = CollectionViewSource.GetDefaultView(newPictures);
            pw.MoveCurrentTo(currentPicture);
            (w.DataContext as WinFullScreenPreviewViewModel).PicturesView = pw;
            w.ShowDialog();
        }
    }
}

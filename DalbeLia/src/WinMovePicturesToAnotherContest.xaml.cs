/*
 * Presents a list of contests and reports which one the user picked, with the window's content
 * bound to the window's own properties. The move command stays disabled until selectedContest is
 * set. Running it closes the dialog with a true DialogResult, and selectedContest keeps the
 * choice; cancelling closes with false.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for WinMovePicturesToAnotherContest.xaml
    /// </summary>
    public partial class WinMovePicturesToAnotherContest : Window, INotifyPropertyChanged
    {
        /// <summary>
        ///  contests       contest to pick
        /// </summary>
        #region Sample Property : property change handler

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        #endregion

        /// <summary>
        /// Backing list for the contests binding; the setter replaces it as a whole, so each swap
        /// raises one change notice.
        /// </summary>
        ObservableCollection<Contest> _contests = null;
        
        public ObservableCollection<Contest> contests
        {
            get
            {
                return _contests;
            }
            set
            {
                if (value != _contests)
                {
                    _contests = value;
                    OnPropertyChanged("contests");
                }
            }
        }

        Contest _selectedContest = null;

        public Contest selectedContest
        {
            get
            {
                return _selectedContest;
            }
            set
            {
                if (value != _selectedContest)
                {
                    _selectedContest = value;
                    OnPropertyChanged("selectedContest");
                }
            }
        }
        public WinMovePicturesToAnotherContest(IEnumerable<Contest> contests)
        {
            // Filled before InitializeComponent so the list exists when bindings first resolve,
            // and copied so later changes to the passed sequence don't show here.
            this.contests = new ObservableCollection<Contest>(contests);
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            // No contest starts selected, so the move command starts disabled; the field is
            // already null, so no change notice fires here.
            selectedContest = null;
        }

        private void canMove(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = selectedContest != null;
        }

        private void doMove(object sender, ExecutedRoutedEventArgs e)
        {
            // Re-checks the selection so DialogResult is true only when a contest was chosen.
            DialogResult = selectedContest != null;
            Close();
        }

        private void doCancel(object sender, ExecutedRoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Multi-select list of photographer classes for the charts. It shows "All" followed by
    /// AllNames and keeps SelectedNames, the collection the chart code filters by, equal to the
    /// selection: "All" alone, or one or more class names. Choosing "All" clears the classes,
    /// choosing a class clears "All", and an empty selection falls back to "All".
    /// SelectedNames is changed in place when it exists, so code holding that collection sees the
    /// change; SelectedNamesChanged is raised after each change the user makes.
    /// </summary>
    public class ClassesListBox : ListBox
    {
        /// <summary>
        /// The marker the chart code reads as "no class filter".
        /// </summary>
        public const string AllName = "All";

        private bool syncing = false;

        public event EventHandler SelectedNamesChanged;

        public IEnumerable<string> AllNames
        {
            get { return (IEnumerable<string>)GetValue(AllNamesProperty); }
            set { SetValue(AllNamesProperty, value); }
        }

        public static readonly DependencyProperty AllNamesProperty =
            DependencyProperty.Register("AllNames", typeof(IEnumerable<string>), typeof(ClassesListBox),
            new FrameworkPropertyMetadata(null, OnAllNamesChanged));

        private static void OnAllNamesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClassesListBox)d).rebuildItems();
        }

        public ObservableCollection<string> SelectedNames
        {
            get { return (ObservableCollection<string>)GetValue(SelectedNamesProperty); }
            set { SetValue(SelectedNamesProperty, value); }
        }

        public static readonly DependencyProperty SelectedNamesProperty =
            DependencyProperty.Register("SelectedNames", typeof(ObservableCollection<string>), typeof(ClassesListBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedNamesChanged));

        private static void OnSelectedNamesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClassesListBox)d).showSelectedNames();
        }

        public ClassesListBox()
        {
            SelectionMode = SelectionMode.Multiple;
        }

        private void rebuildItems()
        {
            List<string> items = new List<string>() { AllName };
            if (AllNames != null)
                items.AddRange(AllNames.Where(n => n != AllName));
            syncing = true;
            try
            {
                ItemsSource = items;
            }
            finally
            {
                syncing = false;
            }
            showSelectedNames();
        }

        private void showSelectedNames()
        {
            syncing = true;
            try
            {
                ObservableCollection<string> names = SelectedNames;
                List<string> toSelect = new List<string>();
                if (names != null && ItemsSource != null)
                    toSelect = ((IEnumerable<string>)ItemsSource).Where(n => names.Contains(n)).ToList();
                SetSelectedItems(toSelect);
            }
            finally
            {
                syncing = false;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (syncing || ItemsSource == null)
                return;

            List<string> chosen = SelectedItems.Cast<string>().ToList();
            if (e.AddedItems.Contains(AllName) || chosen.Count == 0)
                chosen = new List<string>() { AllName };
            else
                chosen.Remove(AllName);

            syncing = true;
            try
            {
                SetSelectedItems(chosen);
            }
            finally
            {
                syncing = false;
            }

            ObservableCollection<string> names = SelectedNames;
            if (names == null)
            {
                SetCurrentValue(SelectedNamesProperty, new ObservableCollection<string>(chosen));
            }
            else
            {
                names.Clear();
                foreach (string n in chosen)
                    names.Add(n);
            }
            SelectedNamesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

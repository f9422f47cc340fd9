using System.Windows.Controls;
using DalbeLia.ViewModel;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for EditUserProfilesView.xaml
    /// </summary>
    public partial class EditUserProfilesView : UserControl
    {
        private bool isShowingSelectedClasses = false;

        public EditUserProfilesView()
        {
            InitializeComponent();
            // The view model replaces AllClasses and then SelectedClasses for each profile shown; a
            // list box's selection can't be bound, so the class list box is kept in step here.
            var vm = (EditUserProfilesViewModel)DataContext;
            vm.PropertyChanged += (s, e) => {
                if (e.PropertyName == EditUserProfilesViewModel.SelectedClassesPropertyName)
                    showSelectedClasses();
            };
            showSelectedClasses();
        }

        private void showSelectedClasses()
        {
            var vm = (EditUserProfilesViewModel)DataContext;
            isShowingSelectedClasses = true;
            lbClasses.SelectedItems.Clear();
            if (vm.SelectedClasses != null)
                foreach (string c in vm.SelectedClasses)
                    if (lbClasses.Items.Contains(c))
                        lbClasses.SelectedItems.Add(c);
            isShowingSelectedClasses = false;
        }

        private void doClassesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = (EditUserProfilesViewModel)DataContext;
            if (isShowingSelectedClasses || vm.SelectedClasses == null)
                return;
            foreach (string c in e.RemovedItems)
                vm.SelectedClasses.Remove(c);
            foreach (string c in e.AddedItems)
                if (!vm.SelectedClasses.Contains(c))
                    vm.SelectedClasses.Add(c);
        }
    }
}

using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using DalbeLia.ViewModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ManageClubGalleryView.xaml
	/// </summary>
	public partial class ManageClubGalleryView : UserControl
	{
		private readonly ManageClubGalleryViewModel vm;

		public ManageClubGalleryView()
		{
			InitializeComponent();
			vm = (ManageClubGalleryViewModel)DataContext;
		}

		// SaveCategoriesCommand sends ClubCategoryNames to the server, so the list is edited here.
		// Each change assigns a new list, because the view model rebuilds
		// ClubCategoryNamesWithEmpty, the list the category pickers show, only in that setter.
		private void canAddCategory(object sender, CanExecuteRoutedEventArgs e)
		{
			string name = txtNewCategory.Text.Trim();
			e.CanExecute = vm.ClubCategoryNames != null && name.Length != 0 && !vm.ClubCategoryNames.Contains(name);
		}

		private void doAddCategory(object sender, ExecutedRoutedEventArgs e)
		{
			var names = new ObservableCollection<string>(vm.ClubCategoryNames);
			names.Add(txtNewCategory.Text.Trim());
			vm.ClubCategoryNames = names;
			txtNewCategory.Text = string.Empty;
		}

		private void canRemoveCategory(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = vm.ClubCategoryNames != null && lbCategories.SelectedItem is string;
		}

		private void doRemoveCategory(object sender, ExecutedRoutedEventArgs e)
		{
			var names = new ObservableCollection<string>(vm.ClubCategoryNames);
			names.Remove((string)lbCategories.SelectedItem);
			vm.ClubCategoryNames = names;
		}
	}
}

/*
 * Lets the user pick several cached contests, narrowed by a name search, and save them together as
 * packages. The contest list comes from the data service cache in the constructor and is exposed
 * through the control's own dependency properties. Each change to the search text refreshes a
 * filtered view. Each selection change rebuilds a private list, and that list both enables the
 * save command and supplies its contests.
 */
using DalbeLia.Model;using DalbeLia.ViewModel;using System;using System.Collections.Generic;using System.Collections.ObjectModel;using System.ComponentModel;using System.Windows;using System.Windows.Controls;using System.Windows.Data;using System.Windows.Input;
namespace DalbeLia {
public partial class SaveMultipleContestsAsPackages:UserControl,IDoNotCache {
private IDataService dataService=null;public static readonly DependencyProperty contestsProperty=DependencyProperty.Register("contests",typeof(ObservableCollection<Contest>),typeof(SaveMultipleContestsAsPackages),new FrameworkPropertyMetadata((ObservableCollection<Contest>)null));public ObservableCollection<Contest> contests { get { return (ObservableCollection<Contest>)GetValue(contestsProperty); } set { SetValue(contestsProperty,value); } }
/// <summary>
/// The contests are assigned before InitializeComponent, so markup bindings find the list as soon
/// as they are created; the DataContext is set on the inner Content rather than on the control
/// itself.
/// </summary>
public SaveMultipleContestsAsPackages() { dataService=DataService.ds;contests=dataService.GetContestsFromCache();InitializeComponent();((FrameworkElement)Content).DataContext=this; }
public static readonly DependencyProperty srchProperty=DependencyProperty.Register("srch",typeof(string),typeof(SaveMultipleContestsAsPackages),new FrameworkPropertyMetadata(string.Empty,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,new PropertyChangedCallback(OnsrchChanged)));
public string srch { get { return (string)GetValue(srchProperty); } set { SetValue(srchProperty,value); } }
private static void OnsrchChanged(DependencyObject d,DependencyPropertyChangedEventArgs e) { ((SaveMultipleContestsAsPackages)d).OnsrchChanged(e); }
protected virtual void OnsrchChanged(DependencyPropertyChangedEventArgs e) { applyFilter(); }
private ListCollectionView view=null; private void applyFilter() {
// The view is created on the first search change and reused after that. The filter matches names
// case-insensitively against the trimmed search, so "  Cup " matches "World CUP", and empty text
// matches every contest.
if(view==null) { view=(ListCollectionView)CollectionViewSource.GetDefaultView(contests);view.Filter+=delegate(object obj) { Contest c=obj as Contest;if(c==null)return false;return c.ContestName.ToLower().Contains(srch.Trim().ToLower()); }; } view.Refresh(); }
private List<Contest> selectedContests=new List<Contest>();
private void doSelectedContestsChanged(object sender,System.Windows.Controls.SelectionChangedEventArgs e) {
// The list is rebuilt from scratch on every selection change, so it mirrors the list box's current
// selection.
selectedContests.Clear();foreach(Contest c in lstContests.SelectedItems)selectedContests.Add(c);
}
private void canSave(object sender,CanExecuteRoutedEventArgs e) {
e.CanExecute=selectedContests.Count!=0;
}
private void doSave(object sender,ExecutedRoutedEventArgs e) { Package.SaveMultipleContestsAsPackages(selectedContests); }
/// <summary>
/// Cancelling returns to the top-level contests page and then places the contest info page inside
/// it as its second-level content.
/// </summary>
private void doCancel(object sender,ExecutedRoutedEventArgs e) { ContestsView cv=Nav.goToPage("ContestsView",PageDepthEnum.TopLevel) as ContestsView;ContestsViewModel cvm=cv.DataContext as ContestsViewModel;cvm.PageContent=Nav.goToPage("ContestInfoView",PageDepthEnum.SecondLevel); }
}}

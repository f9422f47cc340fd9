/*
 * Shows network keypad usage logs for a date range and organisation, fetched from the server, and
 * lets the user delete entries. Loading runs on a BackgroundWorker, while busy and status messages
 * go out over the MVVM Light messenger. The completed handler filters the result and replaces the
 * bound collection. A delete also runs in the background and, when it succeeds, reloads the list
 * through the same refresh path.
 */
using GalaSoft.MvvmLight.Messaging;using DalbeLia.Model;using DalbeLia.WcfJson;using System;using System.Collections.ObjectModel;using System.ComponentModel;using System.Linq;using System.Windows;using System.Windows.Controls;using System.Windows.Input;
namespace DalbeLia {
public partial class UsageNetworkKeypads:UserControl {
private readonly IDataService dataService;
/// <summary>
/// Both dates default to today; only the parameterised constructor sets them and schedules a fetch.
/// </summary>
public static readonly DependencyProperty startDateProperty=DependencyProperty.Register("startDate",typeof(DateTime),typeof(UsageNetworkKeypads),new FrameworkPropertyMetadata(DateTime.Today));
public DateTime startDate { get { return (DateTime)GetValue(startDateProperty); } set { SetValue(startDateProperty,value); } }
public static readonly DependencyProperty endDateProperty=DependencyProperty.Register("endDate",typeof(DateTime),typeof(UsageNetworkKeypads),new FrameworkPropertyMetadata(DateTime.Today));
public DateTime endDate { get { return (DateTime)GetValue(endDateProperty); } set { SetValue(endDateProperty,value); } }
public static readonly DependencyProperty orgNameProperty=DependencyProperty.Register("orgName",typeof(string),typeof(UsageNetworkKeypads),new FrameworkPropertyMetadata((string)null));
public string orgName { get { return (string)GetValue(orgNameProperty); } set { SetValue(orgNameProperty,value); } }
public static readonly DependencyProperty usageLogsProperty=DependencyProperty.Register("usageLogs",typeof(ObservableCollection<NetworkKeypadUsageLog>),typeof(UsageNetworkKeypads),new FrameworkPropertyMetadata((ObservableCollection<NetworkKeypadUsageLog>)null));
public ObservableCollection<NetworkKeypadUsageLog> usageLogs { get { return (ObservableCollection<NetworkKeypadUsageLog>)GetValue(usageLogsProperty); } set { SetValue(usageLogsProperty,value); } }
public UsageNetworkKeypads() { dataService=DataService.ds;InitializeComponent();((FrameworkElement)Content).DataContext=this; }
public UsageNetworkKeypads(DateTime startDate,DateTime endDate,string orgName) {
// The fetch is deferred to Loaded, so it runs after InitializeComponent and after the DataContext
// is set.
dataService=DataService.ds;this.startDate=startDate;this.endDate=endDate;this.orgName=orgName;InitializeComponent();((FrameworkElement)Content).DataContext=this;Loaded+=delegate(object s,RoutedEventArgs e) { refresh(); };
}
private void refresh() {
Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
Messenger.Default.Send(new StatusMessage("Fetching data from server"));
BackgroundWorker bw=new BackgroundWorker();
// The arguments travel as an object array holding start ticks, end ticks and the organisation; the
// name "All" is sent to the service as an empty string.
bw.DoWork+=delegate(object s,DoWorkEventArgs e) { long ts=(long)(((object[])e.Argument)[0]);long te=(long)(((object[])e.Argument)[1]);string on=(string)(((object[])e.Argument)[2]);e.Result=dataService.getNetworkKeypadUsageLogs(ts,te,on=="All"?string.Empty:on); };
// A result that is itself an Exception is forwarded over the messenger with a status text, and the
// current list is left unchanged.
bw.RunWorkerCompleted+=delegate(object s,RunWorkerCompletedEventArgs e) { Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));Messenger.Default.Send(new StatusMessage(string.Empty));if(e.Result is Exception) { Messenger.Default.Send((Exception)e.Result);Messenger.Default.Send(new StatusMessage("Can't connect to server")); } else applyFilter((NetworkKeypadUsageLog[])e.Result); };
// One day is added to the end date, so with both dates at midnight the range covers the whole end
// day: an end of day N sends the ticks of midnight on day N+1.
bw.RunWorkerAsync(new object[] { startDate.Ticks,endDate.AddDays(1).Ticks,orgName });
}
private void applyFilter(NetworkKeypadUsageLog[] uLogs) {
// A null result leaves the current list in place. Otherwise logs are kept only when their OrgName
// equals orgName, unless it is "All", and a new collection replaces the old one.
if(uLogs==null)return;var qq=from oo in uLogs select oo;if(orgName!="All") { qq=qq.Where(oo=>oo.OrgName==orgName); } usageLogs=new ObservableCollection<NetworkKeypadUsageLog>(qq);
}
private void doDelete(object sender,ExecutedRoutedEventArgs eee) {
// The command parameter must be a usage log; anything else is ignored.
var item=eee.Parameter as NetworkKeypadUsageLog;if(item!=null) {
Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
BackgroundWorker bw=new BackgroundWorker();
// A failure is stored in Result instead of propagating, so the completed handler can tell success
// from failure.
bw.DoWork+=delegate(object s,DoWorkEventArgs e) { string nkid=(string)e.Argument;try { dataService.DeleteNetworkKeypadUsageLogOnServer(nkid); } catch(Exception ex) { e.Result=ex; } };
// InvalidateRequerySuggested makes WPF recheck command availability once the busy state ends; the
// list is refetched only when the delete succeeded.
bw.RunWorkerCompleted+=delegate(object s,RunWorkerCompletedEventArgs e) { Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));CommandManager.InvalidateRequerySuggested(); if(!(e.Result is Exception)) refresh(); };
bw.RunWorkerAsync(item.NetworkKeypadUsageLogID);
}
}}}

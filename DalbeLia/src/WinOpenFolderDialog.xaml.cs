/*
 * A WPF folder picker that shows the fixed drives as a tree and keeps the SelectedFolder
 * dependency property in step with the selected node. Each drive or folder node starts with a
 * single empty-string child so it shows an expander. On first expansion that placeholder is
 * replaced by the real subfolders. Changing SelectedFolder walks the tree from the drives down,
 * filling and expanding each ancestor, then selects the matching node. The drives are added in the
 * Loaded handler, so a path set before loading is applied only when Loaded calls expandTreeTo.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using System.IO;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for WinOpenFolderDialog.xaml
    /// </summary>
    public partial class WinOpenFolderDialog : Window
    {

        public static readonly DependencyProperty scaleProperty = DependencyProperty.Register("scale", typeof(double), typeof(WinOpenFolderDialog), new FrameworkPropertyMetadata(1.0));
        public double scale
        {
            get { return (double)GetValue(scaleProperty); }
            set { SetValue(scaleProperty, value); }
        }

        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register("SelectedFolder", typeof(string), typeof(WinOpenFolderDialog), new FrameworkPropertyMetadata(@"C:\", OnSelectedFolderChanged));
        public string SelectedFolder
        {
            get { return (string)GetValue(SelectedFolderProperty); }
            set { SetValue(SelectedFolderProperty, value); }
        }

        static void OnSelectedFolderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WinOpenFolderDialog)d).OnSelectedFolderChanged(e);
        }

        protected virtual void OnSelectedFolderChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            if (e.NewValue is string)
                expandTreeTo((string)e.NewValue);
        }


        public WinOpenFolderDialog()
        {
            InitializeComponent();

            (this.Content as FrameworkElement).DataContext = this;

            // Initialize Selected Folder
            SelectedFolder = @"C:\";

            // When the window is closed without OK or Cancel, DialogResult is still null; setting
            // it to false gives the caller a definite answer.
            this.Closing += (s, e) =>
            {
                if (!this.DialogResult.HasValue)
                    this.DialogResult = false;
            };

            this.Loaded += (s, e) =>
            {
                // Scale comes from stored app data, and the tree is filled before expandTreeTo
                // runs so that findNode has drive nodes to search.
                scale = DataService.ds.GetAppData().MainWindowScale;
                loadDrives();
                expandTreeTo(SelectedFolder);
            };
        }


        private void loadDrives()
        {
            var fixedDrives = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed);

            foreach (var dInfo in fixedDrives)
            {
                var item = new TreeViewItem() { Header = dInfo.Name, Tag = dInfo.Name };
                item.Expanded += doItemExpanded;

                // Only drive nodes get this handler, but Selected bubbles up from nested subfolder
                // nodes. The handler therefore uses OriginalSource to take the Tag (full path) of
                // the node actually selected.
                item.Selected += (s, e) =>
                {
                    var item2 = (TreeViewItem)e.OriginalSource;
                    if (item2 != null)
                        SelectedFolder = item2.Tag as string;
                };

                // The placeholder makes the drive expandable without listing its folders yet;
                // expandItem recognises it and replaces it.
                item.Items.Add(string.Empty);
                this.tView.Items.Add(item);
            }
        }


        private void doItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = (TreeViewItem)sender;
            expandItem(item);
        }

        private void expandItem(TreeViewItem item)
        {
            // Filling happens only while the lone empty-string placeholder is present, so each
            // node is listed once. A folder with no subfolders ends up with no children and no
            // expander.
            if (item.Items.Count == 1 && (item.Items[0] as string) == string.Empty)
            {
                item.Items.Clear();
                try
                {
                    // If listing fails, for example when access is denied, the error is swallowed.
                    // The placeholder is already cleared, so the node stays empty and is not
                    // retried.
                    foreach (string dir in Directory.GetDirectories(item.Tag as string))
                    {
                        try
                        {
                            TreeViewItem subitem = new TreeViewItem();
                            // The header is the text after the last backslash, e.g.
                            // "C:\Users\Public" shows "Public".
                            subitem.Header = dir.Substring(dir.LastIndexOf(@"\") + 1);
                            subitem.Tag = dir;
                            subitem.Items.Add(string.Empty);
                            subitem.Expanded += doItemExpanded;

                            item.Items.Add(subitem);
                        }
                        catch { }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Strips file names off the path until it no longer names an existing file, then requires
        /// what remains to be an existing directory. For example, "C:\a\b.txt" becomes "C:\a". Null
        /// or empty input is invalid.
        /// </summary>
        private bool validateFolderPath(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath)) return false;

            while (!string.IsNullOrEmpty(folderPath) && File.Exists(folderPath))
            {
                folderPath = Path.GetDirectoryName(folderPath);
            }
            return Directory.Exists(folderPath);
        }

        private void doCancel(object sender, ExecutedRoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void canOK(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = validateFolderPath(SelectedFolder);
        }

        /// <summary>
        /// A path that names a file is replaced by its parent folder before the dialog accepts it.
        /// </summary>
        private void doOK(object sender, ExecutedRoutedEventArgs e)
        {
            if (Directory.Exists(SelectedFolder))
            {
                this.DialogResult = true;
                return;
            }
            SelectedFolder = Path.GetDirectoryName(SelectedFolder);
            if (Directory.Exists(SelectedFolder))
            {
                this.DialogResult = true;
                return;
            }
            else this.DialogResult = false;
        }

        private void expandTreeTo(string fPath)
        {
            // remove file name if any
            if (File.Exists(fPath)) fPath = Path.GetDirectoryName(fPath);
            // make sure folder exists
            if (!Directory.Exists(fPath)) return;

            // find the node in tree corresponding to the path
            TreeViewItem item = findNode(tView.Items, fPath);
            if (item != null)
            {
                item.IsSelected = true;
                item.BringIntoView();
            }
        }

        /// <summary>
        /// Matching is case-insensitive because both sides are lowercased. Appending "\" to the
        /// trimmed item path stops "c:\foo" counting as an ancestor of "c:\foobar"; for a drive,
        /// "c:\" trims to "c:" and becomes "c:\" again. The search descends only into the first
        /// ancestor it meets and returns null when nothing matches.
        /// </summary>
        private TreeViewItem findNode(ItemCollection items, string fPath)
        {
            fPath = fPath.ToLower();
            foreach (TreeViewItem item in items)
            {
                // Each visited node is filled before comparison, so the recursive call sees real
                // child nodes instead of the placeholder.
                if (item.Items.Count == 1 && (item.Items[0] as string) == string.Empty) expandItem(item);
                string itemPath = ((string)item.Tag).ToLower();
                bool isAncestor = fPath.StartsWith(itemPath.TrimEnd('\\') + @"\");
                // Setting IsExpanded raises Expanded, but expandItem does nothing here because the
                // node was already filled above.
                if (isAncestor || itemPath == fPath) item.IsExpanded = true;

                // check for exact match
                if (itemPath == fPath) return item;

                // only keep searching if this node is an ancestor of the file
                if (isAncestor)
                    return findNode(item.Items, fPath);
            }

            return null;
        }
    }
}

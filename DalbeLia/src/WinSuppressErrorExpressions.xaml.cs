/*
 * Shows an editable list of expression strings that is stored in the file at
 * Utils.ErrorLogExceptionsPath. The constructor takes the window scale from app data, binds the
 * window content to the window itself and loads the list from that file. The add and delete
 * command handlers change the bound collection and then rewrite the whole file, so the file keeps
 * up with the list after each change. The close and drag handlers only manage the window.
 */
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for WinSuppressErrorExpressions.xaml
    /// </summary>
    public partial class WinSuppressErrorExpressions : Window
    {
        public static readonly DependencyProperty scaleProperty = DependencyProperty.Register(nameof(scale), typeof(double), typeof(WinSuppressErrorExpressions), new FrameworkPropertyMetadata(1.25));
        public double scale
        {
            get { return (double)GetValue(scaleProperty); }
            set { SetValue(scaleProperty, value); }
        }

        public static readonly DependencyProperty expressionsProperty = DependencyProperty.Register(nameof(expressions), typeof(ObservableCollection<string>), typeof(WinSuppressErrorExpressions), new FrameworkPropertyMetadata(null));
        public ObservableCollection<string> expressions {
            get { return (ObservableCollection<string>)GetValue(expressionsProperty); }
            set { SetValue(expressionsProperty, value); }
        }

        public static readonly DependencyProperty expressionNewProperty = DependencyProperty.Register(nameof(expressionNew), typeof(string), typeof(WinSuppressErrorExpressions), new FrameworkPropertyMetadata(string.Empty));
        public string expressionNew {
            get { return (string)GetValue(expressionNewProperty); }
            set { SetValue(expressionNewProperty, value); }
        }

        public WinSuppressErrorExpressions()
        {
            // The stored scale is set before InitializeComponent, so the 1.25 default is replaced
            // before the XAML elements are built.
            scale = DalbeLia.Model.DataService.ds.GetAppData().MainWindowScale;
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            // A missing model and a null list both fall back to empty ones, so expressions is
            // never null afterwards, which the add and delete handlers rely on.
            Model.ErrorSupressExpressions e = Utils.DeserializeFile<Model.ErrorSupressExpressions>(Utils.ErrorLogExceptionsPath) ?? new Model.ErrorSupressExpressions();
            expressions = e.expressions ?? new ObservableCollection<string>();
            tb.Focus();
        }

        void canAddEspression(object sender, CanExecuteRoutedEventArgs e) {
            // Whitespace-only input still counts as non-empty and enables adding.
            e.CanExecute = !string.IsNullOrEmpty(expressionNew);
        }

        void doAddExpression(object sender, ExecutedRoutedEventArgs e)
        {
            // Matching is exact and case-sensitive, so "Foo" and "foo" are both kept; a new entry
            // goes to index 0, the top.
            string x = expressions.Where(_x => _x == expressionNew).FirstOrDefault();
            if (x == null)
                expressions.Insert(0, expressionNew);
            // An empty input makes canAddEspression report false again, so adding is disabled
            // until new text is typed.
            expressionNew = string.Empty;
            Model.ErrorSupressExpressions es = new Model.ErrorSupressExpressions() {
                expressions = expressions
            };
            // The file is written even when the entry was a duplicate and the list did not change.
            Utils.SerializeToFile(es, Utils.ErrorLogExceptionsPath, false);
            tb.Focus();
        }
        void doDeleteExpression(object sender, ExecutedRoutedEventArgs e){
            string expression = e.Parameter as string;
            if (!string.IsNullOrEmpty(expression)) {
                if (expression != null)
                    expressions.Remove(expression);
            }
            Model.ErrorSupressExpressions es = new Model.ErrorSupressExpressions() {
                expressions = expressions
            };
            // The file is written even when no parameter came in and nothing was removed.
            Utils.SerializeToFile(es, Utils.ErrorLogExceptionsPath, false);
            tb.Focus();
        }



        void doClose(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        void doDrag(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // DragMove throws if the left button is no longer down; the empty catch just drops
                // that drag attempt.
                try
                {
                    DragMove();
                }
                catch { }
            }
        }
    }
}

/*
 * A reusable labelled text box that exposes Text, Caption and ButtonToolTip as dependency
 * properties, so the control's own XAML and outside code can bind to them. Changes to Text,
 * whether typed, bound or set in code, go through the property callback and come out as the plain
 * TextChanged event. A pair of routed command handlers clears the value, and the command is
 * disabled while there is nothing to clear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalbeLia
{
    public partial class CaptionedTextBox : UserControl
    {
        public CaptionedTextBox()
        {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
        }
        public event EventHandler<EventArgs>  TextChanged;

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set {
                SetValue(TextProperty, value);
            }
        }
        /// <summary>
        /// Binds two-way by default, so a binding on Text writes edits back to its source without
        /// an explicit Mode.
        /// </summary>
        public static readonly DependencyProperty TextProperty
                    = DependencyProperty.Register("Text",
                                                    typeof(string),
                                                    typeof(CaptionedTextBox),
                                                    new FrameworkPropertyMetadata(string.Empty,
                                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                  new PropertyChangedCallback(OnTextChanged)));


        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CaptionedTextBox)d).OnTextChanged(e);
        }
        /// <summary>
        /// Raises TextChanged with empty args, so handlers must read Text themselves to get the new
        /// value.
        /// </summary>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, EventArgs.Empty);
        }
        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }
        public static readonly DependencyProperty   CaptionProperty
                    = DependencyProperty.Register("Caption",
                                                    typeof(string),
                                                    typeof(CaptionedTextBox),
                                                    new FrameworkPropertyMetadata(string.Empty));


        // button tooltip
        public string ButtonToolTip {
            get {
                return (string)GetValue(ButtonToolTipProperty);
            }
            set {
                SetValue(ButtonToolTipProperty, value);
            }
        }
        /// <summary>
        /// Defaults to "Clear value" when no tooltip is set.
        /// </summary>
        public static readonly DependencyProperty   ButtonToolTipProperty
                    = DependencyProperty.Register("ButtonToolTip",
                                                    typeof(string),
                                                    typeof(CaptionedTextBox),
                                                    new FrameworkPropertyMetadata("Clear value"));
        /// <summary>
        /// The clear command is disabled while Text is null or empty.
        /// </summary>
        private void canClearValue(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = !string.IsNullOrEmpty(Text);
        }
        private void doClearValue(object sender, ExecutedRoutedEventArgs e) {
            // Setting Text here goes through TextProperty, so TextChanged fires and any two-way
            // binding source is updated too.
            Text = string.Empty;
        }
    }
}

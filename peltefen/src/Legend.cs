/*
 * Models legend entries and a list of them. Each entry holds a text and a fill brush and raises a
 * change notification only when a setter receives a different value. The collection adds lookup of
 * an entry by its text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace peltefen
{
    using System.Windows;

    public class Legend : INotifyPropertyChanged
    {
        public string Text
        {
            get { return _Text; }
            set
            {
                // An equal value raises no event, so bindings are not refreshed by a no-op
                // assignment.
                if (value != _Text)
                {
                    _Text = value;
                    OnPropertyChanged("Text");
                }
            }
        }
        public Brush FillColor
        {
            get { return _FillColor; }
            set
            {
                if (value != _FillColor)
                {
                    _FillColor = value;
                    OnPropertyChanged("FillColor");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string PropertyName)
        {
            // With no subscribers the event is simply not raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        /// <summary>
        /// Text starts empty, not null.
        /// </summary>
        private string _Text = string.Empty;
        private Brush _FillColor = null;
    }
    public class LegendCollection : ObservableCollection<Legend>
    {
        public Legend this[string Text]
        {
            get
            {
                IEnumerable<Legend> colList = from c in this
                                              where c.Text == Text
                                              select c;
                // Gives the first entry whose text matches exactly, or null when none does; later
                // entries with the same text are never returned here.
                return colList.FirstOrDefault();
            }
        }
    }
}

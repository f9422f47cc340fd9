using GalaSoft.MvvmLight;

namespace DalbeLia.Model
{
    /// <summary>
    /// One thumbnail height the contest report with thumbnails offers, as a radio button.
    /// </summary>
    public class ThumbSize : ObservableObject
    {
        public const string TextPropertyName = "Text";
        private string _Text = string.Empty;
        public string Text { get { return _Text; } set { Set(TextPropertyName, ref _Text, value); } }

        public const string TSizePropertyName = "TSize";
        private double _TSize = 0;
        /// <summary>
        /// The height in inches.
        /// </summary>
        public double TSize { get { return _TSize; } set { Set(TSizePropertyName, ref _TSize, value); } }

        public const string IsCheckedPropertyName = "IsChecked";
        private bool _IsChecked = false;
        public bool IsChecked { get { return _IsChecked; } set { Set(IsCheckedPropertyName, ref _IsChecked, value); } }
    }
}

/*
 * Holds KeyPad objects and looks them up by window handle, falling back to the first item.
 */
#region Using Directives
using System;
using System.Collections.ObjectModel;
using System.Linq;
#endregion

namespace DalbeLia
{
    public class KeyPadCollection : ObservableCollection<KeyPad>
    {
        public KeyPad this[IntPtr handle]
        {
            get
            {
                var keypad = this.Where(k => k.handle == handle).FirstOrDefault();
                // Returns null only when the collection is empty.
                if (keypad == null && this.Count > 0)
                    keypad = this[0];

                return keypad;
            }
        }
    }
}

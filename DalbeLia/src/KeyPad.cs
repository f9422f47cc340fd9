/*
 * Holds the observable state of one keyboard on the keypad setup page. Each property stores into
 * its backing field through MvvmLight's Set, which raises PropertyChanged under the matching name
 * constant only when the value actually changes, so bound controls refresh without extra code.
 */
using System;
using GalaSoft.MvvmLight;

namespace DalbeLia
{
    /// <summary>
    /// One keyboard device on the keypad setup page. handle is the Raw Input device handle bound
    /// by a key press on that device (IntPtr.Zero until then); IsEnabled means assigned.
    /// </summary>
    public class KeyPad : ObservableObject
    {
        /// <summary>
        /// Set raises PropertyChanged with this string, so it must equal the property name exactly,
        /// here the lowercase "handle".
        /// </summary>
        public const string handlePropertyName = "handle";
        private IntPtr _handle = IntPtr.Zero;
        public IntPtr handle { get { return _handle; } set { Set(handlePropertyName, ref _handle, value); } }

        public const string DeviceNamePropertyName = "DeviceName";
        /// <summary>
        /// Starts empty rather than null, so a new pad shows blank text.
        /// </summary>
        private string _DeviceName = string.Empty;
        public string DeviceName { get { return _DeviceName; } set { Set(DeviceNamePropertyName, ref _DeviceName, value); } }

        public const string IsMainKeyboardPropertyName = "IsMainKeyboard";
        private bool _IsMainKeyboard = false;
        public bool IsMainKeyboard { get { return _IsMainKeyboard; } set { Set(IsMainKeyboardPropertyName, ref _IsMainKeyboard, value); } }

        public const string IsEnabledPropertyName = "IsEnabled";
        private bool _IsEnabled = false;
        public bool IsEnabled { get { return _IsEnabled; } set { Set(IsEnabledPropertyName, ref _IsEnabled, value); } }

        public const string IsIgnoredPropertyName = "IsIgnored";
        private bool _IsIgnored = false;
        public bool IsIgnored { get { return _IsIgnored; } set { Set(IsIgnoredPropertyName, ref _IsIgnored, value); } }

        /// <summary>
        /// The two status strings are held apart so the assign and ignore actions can each show
        /// their own message.
        /// </summary>
        public const string StatusMessageAssignPropertyName = "StatusMessageAssign";
        private string _StatusMessageAssign = string.Empty;
        public string StatusMessageAssign { get { return _StatusMessageAssign; } set { Set(StatusMessageAssignPropertyName, ref _StatusMessageAssign, value); } }

        public const string StatusMessageIgnorePropertyName = "StatusMessageIgnore";
        private string _StatusMessageIgnore = string.Empty;
        public string StatusMessageIgnore { get { return _StatusMessageIgnore; } set { Set(StatusMessageIgnorePropertyName, ref _StatusMessageIgnore, value); } }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using GalaSoft.MvvmLight;

namespace DalbeLia
{
    /// <summary>
    /// Reads every attached keyboard separately through Windows Raw Input, so each key press
    /// carries the handle of the device it came from. Keyboards are registered with
    /// RIDEV_INPUTSINK for the given window, so presses arrive while another window of the
    /// program (a review or scoring window) has the focus. keyPads is filled by the keypad setup
    /// page (index 0 the main keyboard), which also sets IsSetUp once every pad left in keyPads is
    /// assigned or ignored; until then the windows read the keyboard the ordinary way.
    /// </summary>
    public class KeyPadController : ObservableObject
    {
        public class KeypadKeyPressedEventArgs : EventArgs
        {
            public Key key { get; }
            public IntPtr handle { get; }
            public string deviceName { get; }

            public KeypadKeyPressedEventArgs(Key key, IntPtr handle, string deviceName)
            {
                this.key = key;
                this.handle = handle;
                this.deviceName = deviceName;
            }
        }

        public delegate void KeypadKeyPressedEventHandler(KeypadKeyPressedEventArgs e);

        /// <summary>
        /// Raised on the window's thread for each key down (not key up) on any keyboard.
        /// Injected input (e.g. NumLock.SetNumLock) comes with handle IntPtr.Zero.
        /// </summary>
        public event KeypadKeyPressedEventHandler KeypadKeyPressed;

        public KeyPadCollection keyPads { get; } = new KeyPadCollection();

        public const string NumberOfKeyboardsPropertyName = "NumberOfKeyboards";
        private int _NumberOfKeyboards = 0;
        public int NumberOfKeyboards { get { return _NumberOfKeyboards; } private set { Set(NumberOfKeyboardsPropertyName, ref _NumberOfKeyboards, value); } }

        public const string IsSetUpPropertyName = "IsSetUp";
        private bool _IsSetUp = false;
        public bool IsSetUp { get { return _IsSetUp; } set { Set(IsSetUpPropertyName, ref _IsSetUp, value); } }

        readonly Dictionary<IntPtr, string> deviceNames = new Dictionary<IntPtr, string>();

        /// <summary>
        /// Creates the window's handle if it has none yet, hooks its messages and registers all
        /// keyboards for it. Create it once, in the main window's SourceInitialized.
        /// </summary>
        public KeyPadController(Window window)
        {
            IntPtr hwnd = new WindowInteropHelper(window).EnsureHandle();
            HwndSource.FromHwnd(hwnd).AddHook(WndProc);

            var devices = new[] { new RAWINPUTDEVICE { usUsagePage = 0x01, usUsage = 0x06, dwFlags = RIDEV_INPUTSINK, hwndTarget = hwnd } };
            // On failure no WM_INPUT arrives and the keyboard still works the ordinary way.
            RegisterRawInputDevices(devices, (uint)devices.Length, (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICE)));

            countKeypads();
        }

        /// <summary>
        /// Counts the keyboard devices now attached and refreshes their names.
        /// </summary>
        public void countKeypads()
        {
            uint count = 0, size = (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICELIST));
            if (GetRawInputDeviceList(null, ref count, size) == uint.MaxValue) return;
            var list = new RAWINPUTDEVICELIST[count];
            uint got = GetRawInputDeviceList(list, ref count, size);
            if (got == uint.MaxValue) return;

            int keyboards = 0;
            deviceNames.Clear();
            for (int i = 0; i < got; i++)
            {
                if (list[i].dwType != RIM_TYPEKEYBOARD) continue;
                keyboards++;
                deviceNames[list[i].hDevice] = getDeviceName(list[i].hDevice);
            }
            NumberOfKeyboards = keyboards;
        }

        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Left unhandled, so DefWindowProc still runs for WM_INPUT as Windows requires.
            if (msg == WM_INPUT) readInput(lParam);
            return IntPtr.Zero;
        }

        void readInput(IntPtr hRawInput)
        {
            int headerSize = Marshal.SizeOf(typeof(RAWINPUTHEADER));
            uint size = 0;
            if (GetRawInputData(hRawInput, RID_INPUT, IntPtr.Zero, ref size, (uint)headerSize) != 0 || size < headerSize) return;

            RAWINPUTHEADER header;
            RAWKEYBOARD keyboard;
            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            try
            {
                if (GetRawInputData(hRawInput, RID_INPUT, buffer, ref size, (uint)headerSize) != size) return;
                header = (RAWINPUTHEADER)Marshal.PtrToStructure(buffer, typeof(RAWINPUTHEADER));
                if (header.dwType != RIM_TYPEKEYBOARD) return;
                keyboard = (RAWKEYBOARD)Marshal.PtrToStructure(buffer + headerSize, typeof(RAWKEYBOARD));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            // Key up, and the 0xFF filler of multi-key sequences, are not reported.
            if ((keyboard.Flags & RI_KEY_BREAK) != 0 || keyboard.VKey == 0xFF) return;

            string name;
            if (!deviceNames.TryGetValue(header.hDevice, out name))
                deviceNames[header.hDevice] = name = getDeviceName(header.hDevice);

            KeypadKeyPressed?.Invoke(new KeypadKeyPressedEventArgs(KeyInterop.KeyFromVirtualKey(keyboard.VKey), header.hDevice, name));
        }

        static string getDeviceName(IntPtr hDevice)
        {
            if (hDevice == IntPtr.Zero) return string.Empty;
            uint chars = 0;
            if (GetRawInputDeviceInfo(hDevice, RIDI_DEVICENAME, null, ref chars) != 0 || chars == 0) return string.Empty;
            var sb = new StringBuilder((int)chars);
            return GetRawInputDeviceInfo(hDevice, RIDI_DEVICENAME, sb, ref chars) == uint.MaxValue ? string.Empty : sb.ToString();
        }

        #region Win32 Raw Input
        const int WM_INPUT = 0x00FF;
        const uint RIDEV_INPUTSINK = 0x00000100;
        const uint RID_INPUT = 0x10000003;
        const uint RIDI_DEVICENAME = 0x20000007;
        const uint RIM_TYPEKEYBOARD = 1;
        const ushort RI_KEY_BREAK = 1;

        [StructLayout(LayoutKind.Sequential)]
        struct RAWINPUTDEVICELIST { public IntPtr hDevice; public uint dwType; }

        [StructLayout(LayoutKind.Sequential)]
        struct RAWINPUTDEVICE { public ushort usUsagePage; public ushort usUsage; public uint dwFlags; public IntPtr hwndTarget; }

        [StructLayout(LayoutKind.Sequential)]
        struct RAWINPUTHEADER { public uint dwType; public uint dwSize; public IntPtr hDevice; public IntPtr wParam; }

        [StructLayout(LayoutKind.Sequential)]
        struct RAWKEYBOARD { public ushort MakeCode; public ushort Flags; public ushort Reserved; public ushort VKey; public uint Message; public uint ExtraInformation; }

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetRawInputDeviceList([Out] RAWINPUTDEVICELIST[] pRawInputDeviceList, ref uint puiNumDevices, uint cbSize);

        // For RIDI_DEVICENAME pcbSize counts characters.
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern uint GetRawInputDeviceInfo(IntPtr hDevice, uint uiCommand, StringBuilder pData, ref uint pcbSize);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);
        #endregion
    }
}

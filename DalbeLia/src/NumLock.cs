using System;
using System.Runtime.InteropServices;

namespace DalbeLia
{
    public static class NumLock
    {
        const byte VK_NUMLOCK = 0x90;
        const byte NUMLOCK_SCAN_CODE = 0x45;
        const uint KEYEVENTF_EXTENDEDKEY = 0x1;
        const uint KEYEVENTF_KEYUP = 0x2;

        [DllImport("user32.dll")]
        static extern short GetKeyState(int nVirtKey);

        [DllImport("user32.dll")]
        static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// Turns Num Lock on by pressing and releasing the key when it is off; the low bit of
        /// GetKeyState is the toggle state.
        /// </summary>
        public static void SetNumLock()
        {
            if ((GetKeyState(VK_NUMLOCK) & 1) == 0)
            {
                keybd_event(VK_NUMLOCK, NUMLOCK_SCAN_CODE, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);
                keybd_event(VK_NUMLOCK, NUMLOCK_SCAN_CODE, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, UIntPtr.Zero);
            }
        }
    }
}

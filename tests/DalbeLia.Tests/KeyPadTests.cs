/*
 * Checks that the keypad collection finds a pad by its device handle and sends a zero or unknown
 * handle to the main keyboard, once one is added. It also checks that a pad raises PropertyChanged
 * only when a value actually changes.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace DalbeLia.Tests
{
    public class KeyPadTests
    {
        [Fact]
        public void HandlesFindTheirPadAndUnknownOnesTheMainKeyboard()
        {
            var pads = new KeyPadCollection();
            // With no pads there is no main keyboard to fall back on, so a lookup gives null.
            Assert.Null(pads[IntPtr.Zero]);

            var main = new KeyPad { DeviceName = "Main Keyboard", IsMainKeyboard = true, handle = (IntPtr)11 };
            var pad = new KeyPad { DeviceName = "KeyPad 1", handle = (IntPtr)22 };
            pads.Add(main);
            pads.Add(pad);

            Assert.Same(pad, pads[(IntPtr)22]);
            Assert.Same(main, pads[(IntPtr)11]);
            // The keyboard's own KeyUp path passes IntPtr.Zero.
            Assert.Same(main, pads[IntPtr.Zero]);
            Assert.Same(main, pads[(IntPtr)33]);

            var changed = new List<string>();
            pad.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            pad.IsIgnored = true;
            pad.IsIgnored = true;
            pad.StatusMessageAssign = "Ignored";
            // Setting IsIgnored to true twice raised one notice, so a repeated value is not
            // announced.
            Assert.Equal(new[] { KeyPad.IsIgnoredPropertyName, KeyPad.StatusMessageAssignPropertyName }, changed);
        }
    }
}

/*
 * Declares three members, MainKeyboard, KeyPad and NetworkKeystroke, valued 0 to 2 by default.
 */
namespace DalbeLia {
    public enum KeyPadTypeEnum
    {
        MainKeyboard,
        KeyPad,
        NetworkKeystroke
    }
}

/*
 * Declares four members, OK through Close, valued 0 to 3 by default.
 */
namespace DalbeLia {
    public enum WinPopupButtons
    {
        OK,
        OkCancel,
        YesNo,
        Close
    }
}

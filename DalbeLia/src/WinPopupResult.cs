/*
 * Declares five outcomes; default(WinPopupResult) is OK, because None has value 4.
 */
namespace DalbeLia {
    public enum WinPopupResult
    {
        OK,
        Cancel,
        Yes,
        No,
        None
    }
}

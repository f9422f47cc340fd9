/*
 * Declares three states, Busy, NotBusy and ClearBusy, valued 0 to 2 by default.
 */
namespace DalbeLia {
    public enum BusyMessageEnum
    {
        Busy,
        NotBusy,
        ClearBusy
    }
}

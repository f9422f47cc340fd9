/*
 * Declares four ordered levels, TopLevel through FourthLevel, valued 0 to 3 by default.
 */
namespace DalbeLia {
    public enum PageDepthEnum
    {
        TopLevel,
        SecondLevel,
        ThirdLevel,
        FourthLevel
    }
}

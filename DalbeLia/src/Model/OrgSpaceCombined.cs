/*
 * Declares an empty class with no members, so its instances carry no data.
 */
namespace DalbeLia.Model
{
    public class OrgSpaceCombined
    {
    }
}

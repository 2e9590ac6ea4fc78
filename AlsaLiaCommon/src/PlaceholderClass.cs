/*
 * Declares an empty public class with no members or behaviour.
 */
namespace AlsaLia.Common
{
    public class PlaceholderClass
    {
    }
}

/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace TelnoNia
{
    internal class ArrayScroll
    {
        public ArrayScroll()
        {
        }
    }
}

/*
 * Declares an internal SkySphere class with no state and an empty constructor.
 */
namespace SynoRel
{
    class SkySphere
    {
        public SkySphere()
        {

        }
    }
}

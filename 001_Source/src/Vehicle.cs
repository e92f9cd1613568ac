/*
 * Declares a public Vehicle class with no state and an empty constructor.
 */
namespace SynoRel
{
    public class Vehicle
    {
        public Vehicle()
        {
        }
    }

}

/*
 * Two well kinds; Rocket compares its integer gravityType against these values.
 */
namespace PriraRia
{
	internal enum GravWellType
	{
		gravity = 1,
		antigravity = 2
    }
}

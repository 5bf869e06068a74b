/*
 * Names three creature kinds, numbered one to three; zero is unnamed.
 */
namespace PriraRia
{
	internal enum CreatureType
	{
		player = 1,
		gunFire = 2,
		gun = 3
    }
}

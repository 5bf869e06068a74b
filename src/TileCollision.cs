/*
 * Rocket pushes out only from Impassable tiles, yet detonates on any non-Passable overlap.
 */
namespace PriraRia
{
	internal enum TileCollision
	{
		Passable = 0,
		Impassable =1,
		Platform =2,
		Other =3
    }
}

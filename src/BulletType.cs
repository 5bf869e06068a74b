/*
 * Lists seven projectile kinds, numbered from one; zero names none.
 */
namespace PriraRia
{
	internal enum BulletType
	{
		normalBill = 1,
		gravBill = 2,
		normalPlat = 3,
		gravPlat = 4,
		dissolvingGravPlat = 5,
		vanillaPlatformHack = 6,
		gunShipProjectile = 7
    }
}

/*
 * Two rocket kinds, numbered like GravWellType: gravity 1, antigravity 2.
 */
namespace PriraRia
{
	internal enum RocketType
	{
		gravity = 1,
		antigravity =2
	}
}

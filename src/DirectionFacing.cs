/*
 * Encodes facing as a sign: right is -1, left is +1.
 */
namespace PriraRia
{
	internal enum DirectionFacing
	{
        right = -1,
        left = 1
    }
}

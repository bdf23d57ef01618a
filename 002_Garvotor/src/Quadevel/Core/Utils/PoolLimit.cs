/*
 * Named pool size caps, ranging from 1 for XS up to 20 for XL.
 */
namespace Quadevel.Core.Utils
{
	public enum PoolLimit
	{
		XL = 20,
		L = 15,
		M = 10,
		S = 5,
		XS = 1
	}
}

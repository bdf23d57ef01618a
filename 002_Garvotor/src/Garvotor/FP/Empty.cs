/*
 * Supplies an empty sequence of any element type, backed by a zero-length array.
 */
using System.Collections.Generic;

namespace Garvotor.FP
{
	public class Empty {
		public Empty()
		{}
		
		public static IEnumerable<A> New<A>()
		{
			return new A[]{};
		}
	}
}

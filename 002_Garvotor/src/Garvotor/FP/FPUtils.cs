using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.FP
{
	public static class FPUtils {

		public static HashSet<A> ToHashSet<A>(this IEnumerable<A> list)
		{
			return new HashSet<A>(list);
		}
		
		/// <summary>
		/// An empty l2 always yields true. l1 is searched once per element of l2.
		/// </summary>
		public static bool ContainsAll<A>(this IEnumerable<A> l1, IEnumerable<A> l2)
		{
			return l2.All(e => l1.Contains(e));
		}
		
		public static bool ContainsAll<A>(this HashSet<A> l1, IEnumerable<A> l2)
		{
			return l2.All(e => l1.Contains(e));
		}
		
		/// <summary>
		/// Ignores order and duplicates: {1,1,2} and {2,1} are the same set.
		/// </summary>
		public static bool SameSet<A>(this IEnumerable<A> l1, IEnumerable<A> l2)
		{
			return l1.ContainsAll(l2) && l2.ContainsAll(l1);
		} 
		
		public static bool SameSet<A>(this HashSet<A> l1, IEnumerable<A> l2)
		{
			return l1.ContainsAll(l2) && l2.ContainsAll(l1);
		} 
		
		public static bool SameSet<A>(this IEnumerable<A> l1, HashSet<A> l2)
		{
			return l1.ContainsAll(l2) && l2.ContainsAll(l1);
		} 
		
		public static bool SameSet<A>(this HashSet<A> l1, HashSet<A> l2)
		{
			return l1.ContainsAll(l2) && l2.ContainsAll(l1);
		} 
		
		// <summary>
		// Unfolds a sequence until the unfolder returns a null tuple.
		// </summary>
		// <param name="unfolder">Unfolder: takes a seed and produces a tuple (first: element to be unfolded, second: seed for the next step).</param>
		// <param name="seed">Seed: initial value of seed.</param>
		public static IEnumerable<A> Unfold<A,B>(Func<B,Tuple<A,B>> unfolder, B seed)
		{
			Tuple<A,B> unfolded = Tuple.New(default(A),seed);
			do 
			{
				unfolded = unfolder(unfolded.second);
				if (unfolded != null) yield return unfolded.first;
			}	while (unfolded != null);
		}
	}
}

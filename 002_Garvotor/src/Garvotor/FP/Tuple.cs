using System;

namespace Garvotor.FP
{
	/// <summary>
	/// Fields are public and mutable. Inside Garvotor.FP this name takes precedence over
	/// System.Tuple.
	/// </summary>
	public class Tuple<A,B> {
		public A first; 
		public B second;
		
		public Tuple (A first, B second)
		{
			this.first = first;
			this.second = second;
		}
	}
	
	public class Tuple {
		
		
		public Tuple()
		{}
		
		/// <summary>
		/// Lets the compiler infer A and B from the arguments.
		/// </summary>
		public static Tuple<A,B> New<A,B>(A first, B second)
		{
			return new Tuple<A,B>(first,second);
		}
	}
}

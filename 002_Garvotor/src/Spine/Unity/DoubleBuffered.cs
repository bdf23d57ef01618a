/*
 * Holds two instances of T and alternates them; GetNext flips which one GetCurrent returns.
 */
#pragma warning disable 0219

namespace Spine.Unity {
	public class DoubleBuffered<T> where T : new() {
		bool usingA = false;
		readonly T a = new T();
		readonly T b = new T();

		public T GetCurrent () { return usingA ? a : b; }
		public T GetNext () { usingA = !usingA; return usingA ? a : b; }
	}
}

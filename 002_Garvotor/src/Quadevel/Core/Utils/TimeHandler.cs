/*
 * Time source that gives the current time and checks whether a span has passed since a moment.
 */
using UniRx;

namespace Quadevel.Core.Utils
{
	public interface TimeHandler
	{
		bool ElpasedTime(float since, float howMuch);
		float Time();
	}
}

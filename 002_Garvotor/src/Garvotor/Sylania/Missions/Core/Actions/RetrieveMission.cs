/*
 * Action that emits the current mission progress, or an empty Maybe when there is none.
 */
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
	public interface RetrieveMission
	{
		IObservable<Maybe<MissionProgress>> Execute();
	}
}

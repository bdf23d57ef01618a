/*
 * Animated switch between two GameObjects, In and Out, each invoking start and completion
 * callbacks.
 */
using System;
using UnityEngine;

namespace Package.ViewNavigator.Domain
{
	public interface ITransition
	{
		void In(GameObject from, GameObject to, Action onStart, Action onComplete);
		void Out(GameObject currentView, GameObject targetView, Action onStart, Action onComplete);
	}
}

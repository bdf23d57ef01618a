/*
 * Conditions that find a game object by path pattern and then wait on its active state or on a
 * component of type T. Each later stage holds the earlier one and calls its CanProceed first,
 * which re-runs the pattern search and refreshes the GameObject it exposes. The && short-circuit
 * keeps a stage from touching GameObject before it has been found.
 */
using UnityEngine;

namespace Garvotor.UITester
{
	public class GameObjectAppeared : Condition
	{
	
		private string pattern;
		public GameObjectAppeared (string pattern)
		{
			this.Configure(Condition);
			this.pattern = pattern;
		}
	
		public GameObject GameObject {get;private set;}
	
		private bool Condition()
		{
			// Stores the search result as a side effect, so GameObject reflects the latest check
			// and stays null until a check succeeds.
			return (GameObject = GameObjectEx.Find(pattern)) != null;
		}
	}

	public class GameObjectActivated : Condition
	{
		private GameObjectAppeared goAppear;
		public GameObjectActivated (GameObjectAppeared goAppear)
		{
			Configure(Condition);
			this.goAppear = goAppear;
		}
	
		public GameObject GameObject { get { return goAppear.GameObject;} }
	
		private bool Condition()
		{
			return goAppear.CanProceed () && goAppear.GameObject.activeInHierarchy;
		}
	}

	public class ComponentAppeared<T> : Condition where T : Component
	{
		private GameObjectAppeared goAppear;
		public ComponentAppeared (GameObjectAppeared goAppear)
		{
			Configure(Condition);
			this.goAppear = goAppear;
		}
	
		public T Component { get { return goAppear.GameObject.GetComponent<T>();} }
	
		private bool Condition()
		{
			return goAppear.CanProceed () && goAppear.GameObject.GetComponent<T>() != null;
		}
	}

	public class ComponentActivated<T> : Condition where T : Component
	{
		private ComponentAppeared<T> compAppear;
		public ComponentActivated (ComponentAppeared<T> compAppear)
		{
			Configure(Condition);
			this.compAppear = compAppear;
		}
	
		public T Component { get { return compAppear.Component; } }
	
		private bool Condition()
		{
			return compAppear.CanProceed () && compAppear.Component.gameObject.activeInHierarchy;
		}
	}
	
}

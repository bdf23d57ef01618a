/*
 * Finds game objects in the active scene by slash-separated path patterns, where each step is an
 * exact name, * for any object at that depth, or ** for any object at or below it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Garvotor.FP;
using UnityEngine.SceneManagement;

namespace Garvotor.UITester {

	public static class GameObjectEx {
		public static IEnumerable<GameObject> Roots { get { return SceneManager.GetActiveScene().GetRootGameObjects();} }
		public static GameObject Find(string pattern)
		{
			return FindAll(pattern).FirstOrDefault();
		}
		
		public static IEnumerable<GameObject> FindAll(string pattern)
		{
			var steps = pattern.Split('/');
			return steps.Aggregate(Tuple.New(Empty.New<GameObject>(),Roots), (gos,level) => 
			                       {
				var in_level = gos.second.Match(level);
				return (level == "**") ? Tuple.New(in_level, in_level) : Tuple.New(in_level, in_level.AllChildren());
			}).first;
		}
		
		/// <summary>
		/// Matches the pattern * or ** to the current list of Game Objects.
		/// </summary>
		public static IEnumerable<GameObject> Match(this IEnumerable<GameObject> gos, string pattern)
		{
			switch (pattern)
			{
			case "*":
				return gos;
			case "**":
				return gos.WholeHierarchy();
			default:
				return gos.Where(go => go.name == pattern);
			}
		}
		
		public static IEnumerable<GameObject> AllChildren(this IEnumerable<GameObject> gos)
		{
			return gos.SelectMany(go => go.transform.Cast<Transform>().Select(t => t.gameObject));
		}
		
		public static IEnumerable<GameObject> WholeHierarchy(this IEnumerable<GameObject> gos)
		{
			// Breadth-first: Unfold yields one depth level per step and stops at the first empty
			// level.
			return FPUtils.Unfold((IEnumerable<GameObject> goss) => goss.Count() == 0 ? null : Tuple.New(goss,goss.AllChildren()),gos).SelectMany(goss => goss);
		}
		
		public static string Names(this IEnumerable<GameObject> gos)
		{
			return "{ " + string.Join(",", gos.Select(g => g.name).ToArray()) + " }";
		}
	}
}

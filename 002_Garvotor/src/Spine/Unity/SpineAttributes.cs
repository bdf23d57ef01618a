/*
 * Attributes for marking inspector fields that refer to Spine data, such as atlas regions.
 */
using UnityEngine;

namespace Spine.Unity {
	[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		/// <summary>
		/// dataField and startsWith are empty by default, and includeNone is true.
		/// </summary>
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}

	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;

		/// <summary>
		/// The parameter is optional, so the attribute can be used without arguments.
		/// </summary>
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}

/*
 * Creates a dynamic mesh named for skeletons whose hide flags keep Unity from saving it in builds
 * or the editor.
 */
using UnityEngine;

namespace Spine.Unity {
	public static class SpineMesh {
		internal const HideFlags MeshHideflags = HideFlags.DontSaveInBuild | HideFlags.DontSaveInEditor;

		public static Mesh NewMesh () {
			var mesh = new Mesh();
			mesh.MarkDynamic();
			mesh.name = "Skeleton Mesh";

			mesh.hideFlags = MeshHideflags;
			return mesh;
		}
	}
}

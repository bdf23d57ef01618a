/*
 * A UI Image that, after the base class builds its mesh, can mirror the result. Horizontal
 * mirroring squeezes every vertex into the left half of the mesh's bounding rectangle and appends
 * a copy reflected into the right half. Vertical mirroring does the same into the top half, with
 * the copy reflected into the bottom half. Both flags can be set together: the vertical pass then
 * runs on the already-doubled mesh, and a four-vertex quad ends up with sixteen vertices.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Commons.Components {
	public class UIImageExtended : Image {
		[SerializeField]
		private bool m_MirrorHorizontal = false;
		public bool MirrorHorizontal {
			get {
				return m_MirrorHorizontal;
			}
			set {
				m_MirrorHorizontal = value;
			}
		}
		[SerializeField]
		private bool m_MirrorVeritical = false;
		public bool MirrorVertical {
			get {
				return m_MirrorVeritical;
			}
			set {
				m_MirrorVeritical = value;
			}
		}
		
		/// <summary>
		/// A reused scratch vertex, used only by the bounds pass.
		/// </summary>
		UIVertex _tempVert = new UIVertex();
		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			base.OnPopulateMesh(toFill);
			// Mirroring must follow base.OnPopulateMesh, because it reads and rewrites the
			// vertices the base has just produced.
			UpdateMirror(toFill);
		}
		
		/// <summary>
		/// 顶点修改
		/// </summary>
		void UpdateMirror(VertexHelper toFill)
		{
			
			// The bounds start at opposite extremes, so the first vertex sets them. With no
			// vertices, the copy loops below do nothing.
			var min_x = float.MaxValue;
			var min_y = float.MaxValue;
			var max_x = float.MinValue;
			var max_y = float.MinValue;
			
			//计算出顶点的边界
			for (int i = 0; i < toFill.currentVertCount; ++i)
			{
				toFill.PopulateUIVertex(ref _tempVert, i);
				max_x = Mathf.Max(max_x, _tempVert.position.x);
				min_x = Mathf.Min(min_x, _tempVert.position.x);
				max_y = Mathf.Max(max_y, _tempVert.position.y);
				min_y = Mathf.Min(min_y, _tempVert.position.y);
			}
			
			// The rectangle is computed once and used by both passes. The horizontal pass keeps
			// the mesh within the same bounds, so it stays valid for the vertical pass.
			var rect = Rect.MinMaxRect(min_x, min_y, max_x, max_y);
			if (m_MirrorHorizontal)//水平镜像操作
			{
				//获取当前顶点数
				var currentCount = toFill.currentVertCount;
				for (int i = 0; i < currentCount; i++)
				{
					//将原来的顶点复制成新的顶点
					var vert = new UIVertex();
					toFill.PopulateUIVertex(ref vert, i);
					//水平镜像，左右对称
					var position = vert.position;
					// Moves x halfway toward xMin, giving (x + xMin) / 2. With xMin 0 and xMax
					// 100, x = 100 becomes 50 and x = 0 stays 0.
					position = new Vector3(position.x - (position.x - rect.xMin) * 0.5f, position.y, position.z);
					vert.position = position;
					toFill.SetUIVertex(vert,i);
					// Reflects the squeezed x around the center: 2 * center.x - x. Continuing the
					// example, 50 stays 50 and 0 becomes 100.
					position = new Vector3(position.x + (rect.center.x - position.x) * 2, position.y, position.z);
					vert.position = position;
					toFill.AddVert(vert);
				}

				//将顶点三角化
				for (int i = currentCount / 4; i > 0; i--)
				{
					// Assumes the copies come in groups of four, one group per quad. Each group
					// gets the triangles (0,1,2) and (2,3,0), and any leftover vertices beyond a
					// multiple of four are not triangulated.
					toFill.AddTriangle(currentCount, currentCount + 1, currentCount + 2);
					toFill.AddTriangle(currentCount + 2, currentCount + 3, currentCount);
					currentCount += 4;
				}
			}

			if (m_MirrorVeritical)
			{
				//获取当前顶点数
				var currentCount = toFill.currentVertCount;
				for (int i = 0; i < currentCount; i++)
				{
					//将原来的顶点复制成新的顶点
					var vert = new UIVertex();
					toFill.PopulateUIVertex(ref vert, i);
					var position = vert.position;
					// Moves y halfway toward yMax, giving (y + yMax) / 2, so the original fills
					// the top half.
					position = new Vector3(position.x, position.y + (rect.yMax - position.y) * 0.5f, position.z);
					vert.position = position;
					toFill.SetUIVertex(vert,i);
					// Reflects around center.y, so the copy fills the bottom half.
					position = new Vector3(position.x, position.y + (rect.center.y - position.y) * 2, position.z);
					vert.position = position;
					toFill.AddVert(vert);
				}

				//将顶点三角化
				for (int i = currentCount / 4; i > 0; i--)
				{
					// Uses the same four-vertex grouping as the horizontal pass.
					toFill.AddTriangle(currentCount, currentCount + 1, currentCount + 2);
					toFill.AddTriangle(currentCount + 2, currentCount + 3, currentCount);
					currentCount += 4;
				}
			}
		}
	}
}

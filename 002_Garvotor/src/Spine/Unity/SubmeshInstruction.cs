/*
 * Describes a range of a skeleton's slots paired with one material, plus raw vertex and triangle
 * counts. SlotCount treats endSlot as exclusive, so start 2 and end 5 give 3.
 */
using UnityEngine;

#pragma warning disable 0219

namespace Spine.Unity {
	public struct SubmeshInstruction {
		public Skeleton skeleton;
		public int startSlot;
		public int endSlot;
		public Material material;
		public bool forceSeparate;
		public int preActiveClippingSlotSource;

		public int rawTriangleCount;
		public int rawVertexCount;
		public int rawFirstVertexIndex;
		public bool hasClipping;

		public int SlotCount { get { return endSlot - startSlot; } }
	}
}

/*
 * Touch timing thresholds for Press and LongPress, plus a -1 NoPressed marker.
 */
using UnityEngine;

namespace Quadevel.Core.Utils
{
	public static class TouchUtils
	{
		public const float Press = 0.025f;
		public const float LongPress = 0.3f;
		public const float NoPressed = -1f;
	}
}

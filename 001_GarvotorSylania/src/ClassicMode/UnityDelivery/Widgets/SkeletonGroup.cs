/*
 * Applies one time scale, one material or a setup-pose reset to every SkeletonGraphic in a
 * serialized array, so several Spine UI skeletons act together.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    public class SkeletonGroup : MonoBehaviour
    {
        [SerializeField] private SkeletonGraphic[] graphics;

        public void SetTimescale(float timeScale)
        {
           
            graphics.ToList().ForEach(graphic => graphic.timeScale = timeScale);
        }

        public void SetMaterial(Material mat)
        {
            graphics.ToList().ForEach(graphic => graphic.material = mat);
        }

        /// <summary>
        /// Unity also calls a method with this name in the editor when the component is reset.
        /// </summary>
        public void Reset()
        {
            graphics.ToList().ForEach(graphic => {
                graphic.Skeleton.SetToSetupPose();
            });
        }
    }
}

/*
 * An Image whose rendering material has its _StencilComp property set to 6 every time Unity
 * fetches the material for drawing, which changes how it tests the UI stencil buffer.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Garvotor.Sylania.Shared.UnityDelivery{
    
    public class InvertedMaskImage : Image {

        public override Material materialForRendering
        {
            get
            {
                Material material1;

                 material1 = base.materialForRendering;
                    material1.SetInt("_StencilComp", 6);
                return material1;

            }
        }
    }

}

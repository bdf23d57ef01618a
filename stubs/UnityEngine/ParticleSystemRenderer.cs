// Stands in for UnityEngine's ParticleSystemRenderer: the renderer of a particle system, whose
// sorting layer the shop popup moves its effects to.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}

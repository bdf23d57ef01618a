// Stands in for Unity's AudioListener: the master volume every sound plays at (nothing is heard here; the
// volume is kept so the game's sound setting can be read back).
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        private static float masterVolume = 1f;

        public static float volume
        {
            get { return masterVolume; }
            set { masterVolume = Mathf.Clamp01(value); }
        }
    }
}

/*
 * Proceeds when the active scene's asset path, not its name, equals the given string.
 */
using UnityEngine.SceneManagement;

namespace Garvotor.UITester
{
	public class SceneLoaded : Condition
	{
	
		private string scene;
		public SceneLoaded (string scene)
		{
			this.Configure(Condition);
			this.scene = scene;
		}
	
		private bool Condition()
		{
            return SceneManager.GetActiveScene().path == scene;
        }
    }
}

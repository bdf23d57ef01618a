// Stands in for Firebase's core (Firebase): FirebaseApp's dependency check, which on this machine
// always finds what it needs. The answer comes on the next frame of the engine stand-in.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            var status = new TaskCompletionSource<DependencyStatus>();
            FrameLoop.Post(() => status.SetResult(DependencyStatus.Available));
            return status.Task;
        }
    }
}

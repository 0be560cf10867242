// Stand-in for Firebase's task extensions (Firebase.Extensions): the continuation is handed to the
// engine's main thread and runs there in the next frame.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            return task.ContinueWith(done => EngineHost.RunOnMainThread(() => continuation(done)), TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}

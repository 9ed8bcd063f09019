// Stand-in for the Unity engine's player loop, which the host calls once a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Runs one frame: takes the keys held, the mouse movement and the frame time, runs Start
        /// once and then Update on the enabled behaviours of active objects, and at the end
        /// destroys what Destroy was given.
        /// </summary>
        public static void Frame(IEnumerable<KeyCode> keysHeld, Vector2 mouseMovement, float deltaTime)
        {
            Input.NextFrame(keysHeld, mouseMovement);
            Time.unscaledDeltaTime = deltaTime;
            List<MonoBehaviour> behaviours = GameObject.all.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Runs(behaviour))
                {
                    behaviour.Send("Update");
                }
            }
            foreach (Object obj in Object.pendingDestroy.ToList())
            {
                Object.DestroyImmediate(obj);
            }
            Object.pendingDestroy.Clear();
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }
    }
}

// Stand-in for UnityEngine.Animator (engine not available here): clips are art and are not played;
// the animation events the scene registered with AddEvent are called on the object's components
// that many (scaled) seconds after their state is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class AnimEvent { public string state, method; public float time; }

        readonly List<AnimEvent> events = new List<AnimEvent>(), pending = new List<AnimEvent>();

        public void AddEvent(string state, float time, string method)
        {
            events.Add(new AnimEvent { state = state, time = time, method = method });
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { Enter(stateName); }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0) { Enter(stateName); }

        void Enter(string state)
        {
            pending.Clear();
            foreach (AnimEvent e in events)
                if (e.state == state) pending.Add(new AnimEvent { method = e.method, time = e.time });
            if (pending.Count > 0 && !EngineHost.animators.Contains(this)) EngineHost.animators.Add(this);
        }

        internal void Tick()
        {
            if (destroyed || !gameObject.activeInHierarchy) pending.Clear();
            else if (enabled)
                foreach (AnimEvent e in pending.ToArray())
                    if (pending.Contains(e) && (e.time -= Time.deltaTime) <= 1e-4f)
                    {
                        pending.Remove(e);
                        EngineHost.SendMessage(gameObject, e.method);
                    }
            if (pending.Count == 0) EngineHost.animators.Remove(this);
        }
    }
}

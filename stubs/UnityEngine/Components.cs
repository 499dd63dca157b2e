// Stand-in for Unity's CanvasGroup, ParticleSystem and AudioSource. Nothing is drawn or heard: a
// particle system emits one burst of particles at its position that live one second, an audio
// source keeps its play state and prints one line per clip it plays ("[Audio] name").
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float _alpha = 1f;

        public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public enum ParticleSystemGradientMode { Gradient = 1, RandomColor = 4 }

    public class ParticleSystem : Component
    {
        const float Lifetime = 1f;

        int _maxParticles = 10;
        MinMaxGradient _startColor;
        List<Particle> _particles = new List<Particle>();
        bool _subscribed;

        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public int maxParticles { get { return _ps._maxParticles; } set { _ps._maxParticles = value; } }
            public MinMaxGradient startColor { get { return _ps._startColor; } set { _ps._startColor = value; } }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Gradient gradient { get; set; }
            public MinMaxGradient(Gradient gradient) : this() { this.gradient = gradient; mode = ParticleSystemGradientMode.Gradient; }
        }

        public void Play()
        {
            if (isPlaying) return;
            isPlaying = true;
            _particles = new List<Particle>();
            for (int i = 0; i < _maxParticles; i++)
                _particles.Add(new Particle { position = transform.position, remainingLifetime = Lifetime, startLifetime = Lifetime });
            if (!_subscribed) EngineHost.OnFrame += Step;
            _subscribed = true;
        }

        public void Stop()
        {
            isPlaying = false;
            // Stop removes every particle at once, unlike Unity's default Stop, which only ends
            // emission and lets the live particles run out.
            _particles = new List<Particle>();
        }

        void Step()
        {
            for (int i = _particles.Count - 1; i >= 0; i--)
            {
                Particle p = _particles[i];
                p.remainingLifetime -= Time.deltaTime;
                if (p.remainingLifetime <= 0) _particles.RemoveAt(i);
                else _particles[i] = p;
            }
            if (_particles.Count == 0 || this == null)
            {
                isPlaying = false;
                EngineHost.OnFrame -= Step;
                _subscribed = false;
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, _particles.Count);
            _particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            _particles = new List<Particle>(particles);
            _particles.RemoveRange(size, _particles.Count - size);
        }
    }

    public class AudioSource : Behaviour
    {
        bool _paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop or Pause, because no clip has a length here; in Unity it
        /// turns false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; _paused = false; PlayOneShot(clip); }
        public void Stop() { isPlaying = _paused = false; }
        public void Pause() { _paused = isPlaying; isPlaying = false; }
        /// <summary>
        /// UnPause goes back through Play, so the clip's line is printed again, where Unity resumes
        /// the clip from where it was paused.
        /// </summary>
        public void UnPause() { if (_paused) Play(); }
        public void PlayOneShot(AudioClip clip) { if (clip != null && volume > 0f) System.Console.WriteLine("[Audio] " + clip.name); }
    }
}

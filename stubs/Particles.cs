// Stand-in for the Unity engine: a particle system as plain state (no particles are simulated).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public int emitted;
        public float emissionRate = 10f;
        public float playbackSpeed = 1f;
        float duration = 5f, angle = 25f;
        MinMaxCurve startLifetime = 5f, startSpeed = 5f;
        MinMaxGradient colorOverLifetimeColor = Color.white;

        public MainModule main => new MainModule { ps = this };
        public ShapeModule shape => new ShapeModule { ps = this };
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { ps = this };

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        /// <summary>
        /// Play, Stop and Pause only set the two flags on each system; no time runs and no
        /// particles exist, unlike Unity.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.isPlaying = true; p.isPaused = false; }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.isPlaying = false; p.isPaused = false; }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.isPlaying = false; p.isPaused = true; }
        }

        /// <summary>
        /// Emit only adds to a counter for callers to read; Unity spawns that many particles.
        /// </summary>
        public void Emit(int count) { emitted += count; }

        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem ps;
            public float angle { get => ps.angle; set => ps.angle = value; }
        }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxGradient color { get => ps.colorOverLifetimeColor; set => ps.colorOverLifetimeColor = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;

            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = default; this.gradient = gradient; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}

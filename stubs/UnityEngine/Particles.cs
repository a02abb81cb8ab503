// Stand-in for the Unity engine: a particle system holds its module values; nothing is simulated.
namespace UnityEngine {
	public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component {
		private ParticleSystemScalingMode m_scalingMode = ParticleSystemScalingMode.Local;
		private float m_startSpeed = 5f, m_gravityModifier = 0f, m_octave = 0.5f, m_strength = 1f;
		private bool m_noiseEnabled;
		public MainModule main { get { return new MainModule(this); } }
		public NoiseModule noise { get { return new NoiseModule(this); } }

		// Like Unity's module structs, each writes its values through to its system.
		public struct MainModule {
			private readonly ParticleSystem s;
			internal MainModule(ParticleSystem system) { s = system; }
			public ParticleSystemScalingMode scalingMode { get { return s.m_scalingMode; } set { s.m_scalingMode = value; } }
			public float startSpeedMultiplier { get { return s.m_startSpeed; } set { s.m_startSpeed = value; } }
			public float gravityModifierMultiplier { get { return s.m_gravityModifier; } set { s.m_gravityModifier = value; } }
		}

		public struct NoiseModule {
			private readonly ParticleSystem s;
			internal NoiseModule(ParticleSystem system) { s = system; }
			public bool enabled { get { return s.m_noiseEnabled; } set { s.m_noiseEnabled = value; } }
			public float octaveMultiplier { get { return s.m_octave; } set { s.m_octave = value; } }
			public float strengthMultiplier { get { return s.m_strength; } set { s.m_strength = value; } }
		}
	}
}

// Stand-in for the engine: the particle systems (current and legacy) keep their settings and count their particles; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A particle system: emission state and settings are kept and its time runs while it plays (a system
	/// that does not loop stops when its duration and its particles' lifetime have passed); particles are
	/// counted, not simulated.
	/// </summary>
	public sealed class ParticleSystem : Behaviour
	{
		bool playing;
		bool paused;
		int count;

		/// <summary>The system's time in seconds.</summary>
		public float time { get; set; }

		/// <summary>Length of one cycle of the system in seconds.</summary>
		public float duration { get; set; } = 5f;

		/// <summary>Seconds before the system starts emitting.</summary>
		public float startDelay { get; set; }

		/// <summary>Whether the system emits.</summary>
		public bool enableEmission { get; set; } = true;

		/// <summary>Whether the system starts over at the end of its duration.</summary>
		public bool loop { get; set; } = true;

		/// <summary>Whether the system plays when created.</summary>
		public bool playOnAwake { get; set; } = true;

		/// <summary>The colour of new particles.</summary>
		public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

		/// <summary>The lifetime of new particles.</summary>
		public float startLifetime { get; set; } = 5f;

		/// <summary>Whether the system plays.</summary>
		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		/// <summary>Whether the system is paused.</summary>
		public bool isPaused
		{
			get { return paused; }
		}

		/// <summary>Starts the system.</summary>
		public void Play()
		{
			playing = true;
			paused = false;
		}

		/// <summary>Starts the system (children included).</summary>
		public void Play(bool withChildren)
		{
			Play();
		}

		/// <summary>Stops the system.</summary>
		public void Stop()
		{
			playing = false;
			paused = false;
		}

		/// <summary>Stops the system (children included).</summary>
		public void Stop(bool withChildren)
		{
			Stop();
		}

		/// <summary>Pauses the system.</summary>
		public void Pause()
		{
			paused = true;
		}

		/// <summary>Removes every particle.</summary>
		public void Clear()
		{
			count = 0;
		}

		/// <summary>Removes every particle (children included).</summary>
		public void Clear(bool withChildren)
		{
			Clear();
		}

		/// <summary>Emits a number of particles at once.</summary>
		public void Emit(int number)
		{
			count += Math.Max(0, number);
		}

		/// <summary>Runs the system forward by a number of seconds at once, then pauses it.</summary>
		public void Simulate(float t)
		{
			playing = true;
			Advance(t);
			paused = playing;
		}

		/// <summary>Play On Awake: the system starts over each time its object becomes active.</summary>
		void OnEnable()
		{
			if (playOnAwake)
			{
				time = 0f;
				Play();
			}
		}

		void Update()
		{
			if (isPlaying)
			{
				Advance(Time.deltaTime);
			}
		}

		void Advance(float t)
		{
			time += t;
			if (loop)
			{
				if (duration > 0f && time >= duration)
				{
					time %= duration;
				}
			}
			else if (time >= duration + startLifetime)
			{
				time = duration;
				count = 0;
				playing = false;
			}
		}
	}

	/// <summary>
	/// One particle of a legacy emitter.
	/// </summary>
	public struct Particle
	{
		/// <summary>Position.</summary>
		public Vector3 position { get; set; }

		/// <summary>Velocity.</summary>
		public Vector3 velocity { get; set; }

		/// <summary>Time left to live.</summary>
		public float energy { get; set; }

		/// <summary>Time to live when emitted.</summary>
		public float startEnergy { get; set; }

		/// <summary>Size.</summary>
		public float size { get; set; }

		/// <summary>Rotation in degrees.</summary>
		public float rotation { get; set; }

		/// <summary>Colour.</summary>
		public Color color { get; set; }
	}

	/// <summary>
	/// A legacy particle emitter: its settings and its particles are kept. While enabled, each frame its
	/// particles age and move, those out of energy go, and when emit is on new ones appear at the object's
	/// position at the mean of its emission rates.
	/// </summary>
	public class ParticleEmitter : Behaviour
	{
		List<Particle> live = new List<Particle>();
		float toEmit;

		/// <summary>Whether the emitter emits on its own.</summary>
		public bool emit { get; set; } = true;

		/// <summary>Smallest size of a new particle.</summary>
		public float minSize { get; set; } = 0.1f;

		/// <summary>Largest size of a new particle.</summary>
		public float maxSize { get; set; } = 0.1f;

		/// <summary>Life of a new particle.</summary>
		public float maxEnergy { get; set; } = 3f;

		/// <summary>Fewest particles emitted per second.</summary>
		public float minEmission { get; set; } = 50f;

		/// <summary>Most particles emitted per second.</summary>
		public float maxEmission { get; set; } = 50f;

		/// <summary>The particles.</summary>
		public Particle[] particles
		{
			get { return live.ToArray(); }
			set { live = new List<Particle>(value ?? new Particle[0]); }
		}

		/// <summary>Emits the number of particles for one burst (between minEmission and maxEmission).</summary>
		public void Emit()
		{
			Emit((int)Math.Round((minEmission + maxEmission) / 2f));
		}

		/// <summary>Emits a number of particles.</summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Particle p = new Particle();
				p.position = transform.position;
				p.energy = p.startEnergy = maxEnergy;
				p.size = (minSize + maxSize) / 2f;
				p.color = new Color(1f, 1f, 1f, 1f);
				live.Add(p);
			}
		}

		/// <summary>Removes every particle.</summary>
		public void ClearParticles()
		{
			live.Clear();
		}

		/// <summary>Runs the emitter forward by a number of seconds at once.</summary>
		public void Simulate(float deltaTime)
		{
			for (int i = live.Count - 1; i >= 0; i--)
			{
				Particle p = live[i];
				p.energy -= deltaTime;
				if (p.energy <= 0f)
				{
					live.RemoveAt(i);
					continue;
				}
				p.position += p.velocity * deltaTime;
				live[i] = p;
			}
			if (emit)
			{
				toEmit += (minEmission + maxEmission) / 2f * deltaTime;
				int whole = (int)toEmit;
				toEmit -= whole;
				Emit(whole);
			}
		}

		void Update()
		{
			Simulate(Time.deltaTime);
		}
	}

	/// <summary>
	/// The legacy emitter that emits from a mesh's surface.
	/// </summary>
	public class MeshParticleEmitter : ParticleEmitter
	{
	}

	/// <summary>
	/// The legacy emitter that emits inside an ellipsoid.
	/// </summary>
	public class EllipsoidParticleEmitter : ParticleEmitter
	{
	}

	/// <summary>
	/// Animates the particles of a legacy emitter: its settings are kept.
	/// </summary>
	public sealed class ParticleAnimator : Component
	{
	}
}

// Stand-in for the engine's Unity 4 shortcut properties (camera, renderer...): each is GetComponent of its type (nothing is rendered).
namespace UnityEngine
{
	/// <summary>Unity 4's shortcuts to a GameObject's components.</summary>
	public sealed partial class GameObject
	{
		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public GUITexture guiTexture
		{
			get { return GetComponent<GUITexture>(); }
		}

		public ParticleEmitter particleEmitter
		{
			get { return GetComponent<ParticleEmitter>(); }
		}
	}

	/// <summary>Unity 4's shortcuts to the components beside this one.</summary>
	public partial class Component
	{
		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public GUITexture guiTexture
		{
			get { return GetComponent<GUITexture>(); }
		}

		public ParticleEmitter particleEmitter
		{
			get { return GetComponent<ParticleEmitter>(); }
		}
	}
}

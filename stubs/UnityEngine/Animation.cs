// Stands in for the Unity engine: Animator, audio and Camera. No animation, no sound, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int tagHash;
	}

	/// Keeps the parameters set. Animation events live in clips, which are art: the host gives each
	/// animator a table from a parameter and value ("Attack 1") to the message that its clip sends.
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public Dictionary<string, string> events = new Dictionary<string, string> ();

		public Vector3 velocity {
			get { return Vector3.zero; }
		}

		public Vector3 angularVelocity {
			get { return Vector3.zero; }
		}

		public static int StringToHash (string name)
		{
			return name.GetHashCode ();
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo ();
		}

		void Set (string name, object value)
		{
			parameters [name] = value;
			string message;
			if (events.TryGetValue (name + " " + value, out message))
				gameObject.SendMessage (message);
		}

		public void SetTrigger (string name)
		{
			Set (name, true);
		}

		public void SetBool (string name, bool value)
		{
			Set (name, value);
		}

		public void SetInteger (string name, int value)
		{
			Set (name, value);
		}

		public void SetFloat (string name, float value)
		{
			Set (name, value);
		}

		public bool GetBool (string name)
		{
			object v;
			return parameters.TryGetValue (name, out v) && v is bool && (bool)v;
		}

		internal override void OnCopied ()
		{
			parameters = new Dictionary<string, object> (parameters);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1, minDistance = 1, maxDistance = 500, spatialBlend;

		public void Play ()
		{
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Camera : Behaviour
	{
	}
}

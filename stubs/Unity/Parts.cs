/*
 * Stand-in for the Unity engine's assets and parts: TextAsset, Sprite, Texture2D, GUISkin,
 * AudioClip, SpriteRenderer, Animator, TextMesh, AudioSource and an orthographic Camera.
 * Nothing is drawn or played: each keeps the state the game sets and reads.
 */
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string text) { this.text = text; }
	}

	public class Sprite : Object
	{
		/// <summary>A blank sprite with a name.</summary>
		public Sprite(string name) { this.name = name; }
	}

	public class Texture2D : Object { }

	public class GUISkin : Object { }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		private string state;

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip != null && !isPlaying) Debug.Log("Music: " + clip.name);
			isPlaying = true;
		}
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Camera : Behaviour
	{
		// Half of what the camera shows: 10 units high at 16:9.
		private static readonly Vector3 HalfExtent = new Vector3(5f * 16f / 9f, 5f);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x / (2 * HalfExtent.x) + 0.5f, offset.y / (2 * HalfExtent.y) + 0.5f, offset.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - 0.5f) * 2 * HalfExtent.x, (position.y - 0.5f) * 2 * HalfExtent.y, position.z);
		}
	}
}

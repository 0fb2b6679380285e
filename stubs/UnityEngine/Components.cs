// The engine's stand-in: Unity is the host and is not rebuilt here. Built-in components and
// assets keep what is set on them; nothing is drawn, and a sound only prints its clip's name.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public static Camera main {
			get {
				var g = GameObject.FindWithTag("MainCamera");
				return g ? (Camera)g.GetComponent(typeof(Camera)) : null;
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { positions = new Vector3[count]; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		internal Dictionary<string, object> values = new Dictionary<string, object>();

		public Material() {
		}

		public Material(Material source) {
			color = source.color;
			mainTexture = source.mainTexture;
			values = new Dictionary<string, object>(source.values);
		}

		public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { values[propertyName] = offset; }
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	// Mass 1: a force changes the velocity by force * deltaTime, and the body moves by its
	// velocity each frame.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	// Drawn at its transform's position in screen fractions plus pixelInset in pixels, from the
	// bottom left.
	public class GUITexture : Behaviour {
		public Color color = new Color(.5f, .5f, .5f, .5f);
		public Rect pixelInset;
		public Texture texture;

		internal bool Holds(Vector2 click) {
			var at = transform.position;
			var r = pixelInset;
			r.x += at.x * Screen.width;
			r.y += at.y * Screen.height;
			return r.Contains(new Vector2(click.x, Screen.height - click.y));
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public int width, height;
		Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// Coordinates past an edge are clamped to it.
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Console.WriteLine("Sound: " + clip.name); }
	}
}

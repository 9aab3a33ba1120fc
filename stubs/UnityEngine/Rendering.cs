// Stand-in for Unity's engine: cameras, shaders, materials, renderers, sprites and textures (state only).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Shader replacementShader { get; private set; }
		public string replacementTag { get; private set; }

		/// <summary>
		/// The first enabled camera on an active object.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

		/// <summary>
		/// A perspective projection through the camera's transform; z is the distance from the
		/// camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			float halfWidth = halfHeight * Screen.width / Screen.height;
			var local = new Vector3((position.x / Screen.width * 2 - 1) * halfWidth, (position.y / Screen.height * 2 - 1) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}

		public void ResetReplacementShader() => SetReplacementShader(null, null);
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// An unknown name gives a new shader here, while Unity returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!Shaders.TryGetValue(name, out Shader shader))
				Shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

		public Shader shader { get; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader.name;
		}

		public Material(Material source) : this(source.shader)
		{
			foreach (var pair in source._floats)
				_floats[pair.Key] = pair.Value;
		}

		public void SetFloat(string name, float value) => _floats[name] = value;
		public float GetFloat(string name) => _floats.TryGetValue(name, out float value) ? value : 0f;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material[] _materials;

		/// <summary>
		/// The first read gives the renderer its own copies of its shared material.
		/// </summary>
		public Material[] materials => _materials ??= sharedMaterial == null ? new Material[0] : new[] { new Material(sharedMaterial) };
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Ignores all three arguments and returns a bare sprite, unlike Unity, whose sprite keeps
		/// the texture, rect and pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}

// Stand-in for Unity's engine: assets loaded from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text) => this.text = text;
	}

	/// <summary>
	/// Reads &lt;dataPath&gt;/Resources/&lt;path&gt;: a Sprite from .png, an AudioClip from .wav, a
	/// TextAsset from a text file, a ScriptableObject from .json. Each file loads once.
	/// </summary>
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".csv" };
		static readonly Dictionary<(string, Type), Object> Loaded = new Dictionary<(string, Type), Object>();

		static string FullPath(string path) => Path.Combine(Application.dataPath, "Resources", path.Replace('\\', '/').Trim('/'));

		/// <summary>
		/// Every asset of the type in the folder and its subfolders, sorted by file name.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = FullPath(path);
			if (!Directory.Exists(folder))
				return new T[0];
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.OrderBy(Path.GetFileName, StringComparer.Ordinal)
				.Select(file => LoadFile(file, typeof(T))).OfType<T>().ToArray();
		}

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		internal static Object Load(string path, Type type)
		{
			string full = FullPath(path), folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder))
				return null;
			return Directory.GetFiles(folder, Path.GetFileName(full) + ".*").Select(file => LoadFile(file, type)).FirstOrDefault(asset => asset != null);
		}

		static Object LoadFile(string file, Type type)
		{
			if (Loaded.TryGetValue((file, type), out Object asset))
				return asset;
			string extension = Path.GetExtension(file).ToLowerInvariant();
			if (type.IsAssignableFrom(typeof(Sprite)) && extension == ".png")
				asset = new Sprite();
			else if (type.IsAssignableFrom(typeof(AudioClip)) && extension == ".wav")
				asset = AudioClip.FromWav(file);
			else if (type.IsAssignableFrom(typeof(TextAsset)) && TextExtensions.Contains(extension))
				asset = new TextAsset(File.ReadAllText(file));
			else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && extension == ".json")
			{
				asset = ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
			}
			if (asset != null)
			{
				asset.name = Path.GetFileNameWithoutExtension(file);
				Loaded[(file, type)] = asset;
			}
			return asset;
		}
	}
}

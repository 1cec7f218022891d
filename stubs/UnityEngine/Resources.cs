// Stand-in for Unity's UnityEngine.Resources and TextAsset (engine, not available here): prefabs the host registered
// (Engine.Prefab), else files under Resources/ next to the program (text, or a blank texture for an image), else null.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		internal TextAsset(byte[] bytes) { _bytes = bytes; }

		public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		static Object Load(string path, Type systemTypeInstance)
		{
			if (Engine._prefabs.TryGetValue(path, out GameObject prefab) && prefab != null)
			{
				if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
					return prefab;
				if (typeof(Component).IsAssignableFrom(systemTypeInstance))
					return prefab.GetComponent(systemTypeInstance);
			}
			// Unity loads only assets built from Resources folders. This stub reads loose files
			// under the program's directory at run time and, like Unity, returns null when nothing
			// matches.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".txt", ".json", ".bytes" })
					if (File.Exists(file + ext))
						return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
			foreach (string ext in new[] { ".png", ".jpg" })
				if (File.Exists(file + ext))
				{
					var texture = new Texture2D(2, 2) { name = Path.GetFileName(path) };
					texture.LoadImage(File.ReadAllBytes(file + ext));
					if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
						return texture;
					if (systemTypeInstance == typeof(Sprite))
						return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				}
			return null;
		}
	}
}

// Stand-in for Unity's UnityEngine.WWW (engine, not available here): a file:// URL or a plain path reads the file at once;
// there is no network, so any other URL ends with an error.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly byte[] _bytes;

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (url.Contains("://") && !url.StartsWith("file://"))
				error = "Could not resolve host: no network here";
			else if (File.Exists(path))
				_bytes = File.ReadAllBytes(path);
			else
				error = "Couldn't open file " + path;
		}

		public string url { get; private set; }

		public string error { get; private set; }

		public byte[] bytes { get { return _bytes ?? new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8);
				t.LoadImage(_bytes);
				return t;
			}
		}
	}
}

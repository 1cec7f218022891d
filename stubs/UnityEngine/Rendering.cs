// Stand-in for Unity's rendering types (engine, not available here): renderers, sprites, text meshes and textures are
// plain state; an encoded image is a blank PNG of the texture's size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		public string sortingLayerName { get; set; } = "Default";

		public int sortingOrder { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public sealed class Sprite : Object
	{
		/// <summary>
		/// Unity builds the sprite from the given rect and pivot. This stub ignores both and keeps
		/// only the texture's name, or "" when the texture is null.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture != null ? texture.name : "" }; }
	}

	public class Texture : Object
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		/// <summary>
		/// Unlike Unity, neither constructor uses the texture format or the mipChain flag; only the
		/// width and height are kept.
		/// </summary>
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Unity copies pixels from the active render target into the texture here. This stub
		/// copies nothing, and Apply does not upload anything.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG() { return Png.Blank(width, height); }

		// Takes the size from a PNG or JPEG header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!Png.Size(data, out w, out h))
				return false;
			width = w;
			height = h;
			return true;
		}
	}

	public sealed class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored here, unlike Unity, which creates a depth buffer of that
		/// many bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture active { get; set; }
	}

	// Blank PNG images and the size of a PNG or JPEG.
	static class Png
	{
		static uint[] _crcTable;

		internal static byte[] Blank(int width, int height)
		{
			var output = new MemoryStream();
			output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new MemoryStream();
			WriteInt(header, width);
			WriteInt(header, height);
			header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);   // 8 bits, RGB
			Chunk(output, "IHDR", header.ToArray());
			var pixels = new MemoryStream();
			using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 3];   // filter byte 0, black pixels
				for (int y = 0; y < height; y++)
					zlib.Write(row, 0, row.Length);
			}
			Chunk(output, "IDAT", pixels.ToArray());
			Chunk(output, "IEND", new byte[0]);
			return output.ToArray();
		}

		internal static bool Size(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null)
				return false;
			if (data.Length >= 24 && data[0] == 137 && data[1] == 80 && data[2] == 78 && data[3] == 71)
			{
				width = ReadInt(data, 16, 4);
				height = ReadInt(data, 20, 4);
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + ReadInt(data, i + 2, 2))
					if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
					{
						height = ReadInt(data, i + 5, 2);
						width = ReadInt(data, i + 7, 2);
						return true;
					}
			return false;
		}

		static int ReadInt(byte[] data, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
				value = (value << 8) | data[offset + i];
			return value;
		}

		static void WriteInt(Stream s, int value)
		{
			s.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			var typed = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
				typed[i] = (byte)type[i];
			Array.Copy(data, 0, typed, 4, data.Length);
			s.Write(typed, 0, typed.Length);
			WriteInt(s, (int)Crc(typed));
		}

		static uint Crc(byte[] data)
		{
			if (_crcTable == null)
			{
				_crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					_crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data)
				crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}
}

// Stand-in for the Unity engine: assets (textures with a real blank PNG encoding, sprites, audio clips, materials, scriptable objects).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Format and mipmap are ignored in this stub, unlike Unity, which uses them for the
		/// texture's pixel format and mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Nothing is rendered, so the pixels read stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>
		/// Empty in this stub, unlike Unity, where Apply uploads the texture's changed pixels to
		/// the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>A valid PNG of the texture's size, every pixel blank (transparent black).</summary>
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8; // bit depth
			header[9] = 6; // RGBA
			Chunk(png, "IHDR", header);
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 4]; // filter byte 0, then zero pixels
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>A texture for downloaded bytes: the size from a PNG header, else Unity's 8x8 "?" texture.</summary>
		internal static Texture2D FromImageBytes(byte[] bytes)
		{
			bool png = bytes != null && bytes.Length >= 24 && bytes[0] == 137 && bytes[1] == 80 && bytes[2] == 78 && bytes[3] == 71;
			return png ? new Texture2D(ReadBigEndian(bytes, 16), ReadBigEndian(bytes, 20)) : new Texture2D(8, 8);
		}

		private static void Chunk(Stream s, string type, byte[] data)
		{
			var buffer = new byte[12 + data.Length];
			BigEndian(buffer, 0, data.Length);
			for (int i = 0; i < 4; i++) buffer[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buffer, 8, data.Length);
			BigEndian(buffer, 8 + data.Length, (int)Crc(buffer, 4, 4 + data.Length));
			s.Write(buffer, 0, buffer.Length);
		}

		private static uint Crc(byte[] data, int start, int count)
		{
			uint crc = 0xFFFFFFFF;
			for (int i = start; i < start + count; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}

		private static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		private static int ReadBigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}

	public sealed class Sprite : Object
	{
		/// <summary>
		/// Texture, rect and pivot are ignored in this stub, unlike Unity, whose sprite keeps them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class Material : Object
	{
	}
}

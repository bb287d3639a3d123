using java.io;
using UnityEngine;

namespace bririlin.unity.ui
{
	/// <summary>
	/// An image held as a texture. A PNG gives its size; other data, or missing art, gives a blank
	/// texture. Use and Unuse count the forms that need the image.
	/// </summary>
	public class Image
	{
		/// <summary>PNG: the data's own format. kARGB8888 is ARGB32.</summary>
		public enum Format { Default, RGB24, RGB565, ARGB32, ARGB4444, PNG, kARGB8888 = ARGB32 }

		/// <summary>NEAREST is Point.</summary>
		public enum Filter { Default, Point, Bilinear, Trilinear, kAll, NEAREST = Point }

		public bool IsDisposed;
		/// <summary>What was drawn into the image off screen, printed under each draw of it.</summary>
		public System.Collections.Generic.List<string> drawn_;

		private Texture2D texture_;
		private string name_ = "";
		private int useCount_;

		public Image()
		{
			texture_ = new Texture2D(0, 0);
		}

		public Image(byte[] data, Format format, Filter filter)
		{
			texture_ = new Texture2D(0, 0);
			texture_.LoadImage(data);
		}

		/// <summary>Loads the image file at the path of the data folder, with an optional palette file.</summary>
		public Image(string path, string palette, Format format, Filter filter)
			: this(bririlin.unity.io.AssetReader.GetData(path), format, filter)
		{
			name_ = path;
			if (palette != null)
			{
				texture_.LoadImage(OverwritePaletteData(texture_.data_, bririlin.unity.io.AssetReader.GetData(palette)));
			}
		}

		/// <summary>A blank image of the size, for drawing into.</summary>
		public static Image CreateImage(int width, int height, Format format, Filter filter)
		{
			Image image = new Image();
			image.texture_ = new Texture2D(width, height);
			return image;
		}

		/// <summary>
		/// Replaces the image with its part sx, sy, sw, sh scaled to width x height. The stand-in
		/// texture holds no pixels, so only the size changes.
		/// </summary>
		public void Resize(int width, int height, int sx, int sy, int sw, int sh)
		{
			UnityEngine.Object.Destroy(texture_);
			texture_ = new Texture2D(width, height);
		}

		public static Image Load(byte[] data, Format format = Format.Default, Filter filter = Filter.Default)
		{
			return new Image(data, format, filter);
		}

		public static Image Load(InputStream stream, Format format = Format.Default, Filter filter = Filter.Default)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			byte[] buf = new byte[4096];
			int n;
			while ((n = stream.Read(buf, 0, buf.Length)) > 0)
			{
				ms.Write(buf, 0, n);
			}
			return new Image(ms.ToArray(), format, filter);
		}

		/// <summary>
		/// Puts the colours of a palette file (a PLTE chunk with its length, type and CRC) in
		/// place of the PLTE chunk of a PNG. Data without one is returned as it is.
		/// </summary>
		public static byte[] OverwritePaletteData(byte[] png, byte[] palette)
		{
			if (png == null || palette == null)
			{
				return png;
			}
			int pos = 8;
			while (pos + 8 <= png.Length)
			{
				int len = (png[pos] << 24) | (png[pos + 1] << 16) | (png[pos + 2] << 8) | png[pos + 3];
				if (png[pos + 4] == 'P' && png[pos + 5] == 'L' && png[pos + 6] == 'T' && png[pos + 7] == 'E')
				{
					byte[] result = new byte[png.Length - (len + 12) + palette.Length];
					System.Array.Copy(png, 0, result, 0, pos);
					System.Array.Copy(palette, 0, result, pos, palette.Length);
					System.Array.Copy(png, pos + len + 12, result, pos + palette.Length, png.Length - pos - len - 12);
					return result;
				}
				pos += len + 12;
			}
			return png;
		}

		public Texture GetImage()
		{
			return texture_;
		}

		public int GetWidth()
		{
			return texture_.width;
		}

		public int GetHeight()
		{
			return texture_.height;
		}

		public string GetName()
		{
			return name_;
		}

		public void SetName(string name)
		{
			name_ = name;
		}

		/// <summary>0 opaque, 1 cut-out (alpha test), 2 translucent. A PNG with an alpha channel (colour type 4 or 6) or a tRNS chunk is translucent.</summary>
		public int GetAlphaType()
		{
			byte[] d = texture_.data_;
			if (d == null || d.Length < 26)
			{
				return 0;
			}
			if (d[25] == 4 || d[25] == 6)
			{
				return 2;
			}
			for (int i = 12; i + 4 <= d.Length; i++)
			{
				if (d[i] == 't' && d[i + 1] == 'R' && d[i + 2] == 'N' && d[i + 3] == 'S')
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Applies an optimisation file: the images it names are drawn from this one's texture.
		/// Each line "index" of the file makes images[index] share this texture.
		/// </summary>
		public void LoadOptimize(byte[] data, Image[] images)
		{
			foreach (string line in System.Text.Encoding.UTF8.GetString(data).Split('\n'))
			{
				int index;
				if (int.TryParse(line.Trim(), out index) && index >= 0 && index < images.Length && images[index] != null)
				{
					images[index].texture_ = texture_;
				}
			}
		}

		public void Use()
		{
			useCount_++;
		}

		public void Unuse()
		{
			if (useCount_ > 0)
			{
				useCount_--;
			}
		}

		public void Dispose()
		{
			UnityEngine.Object.Destroy(texture_);
			IsDisposed = true;
		}
	}
}

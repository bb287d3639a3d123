using java.io;

namespace bririlin.unity.ui
{
	/// <summary>
	/// An animation sheet: frames made of sprites cut from the resource images. The data is
	/// big-endian shorts: the frame count, then for each frame its sprite count and for each
	/// sprite {flags, image, sx, sy, width, height, dx, dy}; flag 1 mirrors the sprite, 2 flips it.
	/// </summary>
	public class Seb
	{
		public const int SPRITE_SIZE = 8;

		public ResourceManager manager_;

		private int[][][] frames_;
		private string name_ = "";
		private int curFrame_;
		private float offsetX_, offsetY_;
		private bool reverseU_, reverseV_;

		public Seb(byte[] data)
		{
			int p = 0;
			frames_ = new int[ReadShort(data, ref p)][][];
			for (int f = 0; f < frames_.Length; f++)
			{
				frames_[f] = new int[ReadShort(data, ref p)][];
				for (int s = 0; s < frames_[f].Length; s++)
				{
					frames_[f][s] = new int[SPRITE_SIZE];
					for (int k = 0; k < SPRITE_SIZE; k++)
					{
						frames_[f][s][k] = ReadShort(data, ref p);
					}
				}
			}
		}

		public Seb(InputStream stream)
			: this(ReadAll(stream))
		{
		}

		/// <summary>A copy that shares the frames but keeps its own name, offset, frame and mirroring.</summary>
		public Seb(Seb src)
		{
			frames_ = src.frames_;
			name_ = src.name_;
		}

		private static byte[] ReadAll(InputStream stream)
		{
			java.io.ByteArrayOutputStream bos = new java.io.ByteArrayOutputStream();
			int c;
			while ((c = stream.Read()) != -1)
			{
				bos.Write(c);
			}
			return bos.ToByteArray();
		}

		private static short ReadShort(byte[] data, ref int p)
		{
			short v = (short)((data[p] << 8) | data[p + 1]);
			p += 2;
			return v;
		}

		public void SetName(string name)
		{
			name_ = name;
		}

		public void Reverse(bool u, bool v)
		{
			reverseU_ = u;
			reverseV_ = v;
		}

		public void SetCacheSize(int size)
		{
		}

		public int GetMaxFrame()
		{
			return frames_.Length;
		}

		public int GetCurFrame()
		{
			return curFrame_;
		}

		public void SetOffset(float x, float y)
		{
			offsetX_ = x;
			offsetY_ = y;
		}

		public void ClearOffset()
		{
			offsetX_ = offsetY_ = 0;
		}

		public ResourceManager GetManager()
		{
			return manager_;
		}

		/// <summary>Moves to the next frame, back to the first after the last.</summary>
		public void Frame()
		{
			if (frames_.Length > 0)
			{
				curFrame_ = (curFrame_ + 1) % frames_.Length;
			}
		}

		/// <summary>The sprite {flags, image, sx, sy, width, height, dx, dy} of a layer of a frame.</summary>
		public int[] GetSprite(int frame, int layer)
		{
			return frames_[frame][layer];
		}

		public int[][] GetSprites(int frame)
		{
			return frames_[frame];
		}

		/// <summary>The bounding rect of the current frame.</summary>
		public int[] GetBoundingRect()
		{
			short[] r = GetBoundingRect(curFrame_);
			return new int[] { r[0], r[1], r[2], r[3] };
		}

		/// <summary>
		/// Splits a frame into runs of layers for depth sorting with other objects. A layer's depth
		/// is how far its bottom lies below the frame's top, plus offset, within 0..range-1; a
		/// layer further in front than its run starts a new run, so the runs' depths rise and the
		/// layers keep their order when sorted. A frame past the last wraps, as in DrawSeb.
		/// </summary>
		public DepthInfo[] GetDepthInfo(int frame, int range, int offset)
		{
			frame %= frames_.Length;
			int top = GetBoundingRect(frame)[1];
			System.Collections.Generic.List<DepthInfo> runs = new System.Collections.Generic.List<DepthInfo>();
			for (int layer = 0; layer < frames_[frame].Length; layer++)
			{
				int[] s = frames_[frame][layer];
				int depth = System.Math.Max(0, System.Math.Min(range - 1, s[7] + s[5] - top + offset));
				if (runs.Count == 0 || depth > runs[runs.Count - 1].depth)
				{
					runs.Add(new DepthInfo(depth, layer, layer));
				}
				else
				{
					runs[runs.Count - 1].last_ = layer;
				}
			}
			return runs.ToArray();
		}

		/// <summary>{left, top, width, height} of the sprites of a frame, relative to the drawing point.</summary>
		public short[] GetBoundingRect(int frame)
		{
			int[][] sprites = frames_[frame];
			if (sprites.Length == 0)
			{
				return new short[4];
			}
			int l = int.MaxValue, t = int.MaxValue, r = int.MinValue, b = int.MinValue;
			foreach (int[] s in sprites)
			{
				l = System.Math.Min(l, s[6]);
				t = System.Math.Min(t, s[7]);
				r = System.Math.Max(r, s[6] + s[4]);
				b = System.Math.Max(b, s[7] + s[5]);
			}
			return new short[] { (short)l, (short)t, (short)(r - l), (short)(b - t) };
		}

		public void Draw(Graphics g, float x, float y, Image[] images)
		{
			DrawFrame(g, x, y, images, curFrame_);
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] images)
		{
			DrawFrame(g, x, y, images, curFrame_);
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame)
		{
			for (int layer = 0; layer < frames_[frame].Length; layer++)
			{
				DrawFrame(g, x, y, images, frame, layer);
			}
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame, int layer)
		{
			int[] s = frames_[frame][layer];
			bool mirror = ((s[0] & 1) != 0) != reverseU_;
			bool flip = ((s[0] & 2) != 0) != reverseV_;
			float dx = mirror ? -s[6] - s[4] : s[6];
			float dy = flip ? -s[7] - s[5] : s[7];
			// The matrix of g scales and turns the whole sheet about x, y.
			g.BeginLocal(x, y);
			g.DrawScaledImage(images[s[1]], offsetX_ + dx, offsetY_ + dy,
				mirror ? -s[4] : s[4], flip ? -s[5] : s[5], s[2], s[3], s[4], s[5]);
			g.EndLocalCoordination();
		}

		public void Dispose()
		{
			frames_ = new int[0][][];
		}
	}
}

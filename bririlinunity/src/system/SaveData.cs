using bririlin.unity.util;
using java.io;

namespace bririlin.unity.system
{
	/// <summary>
	/// A save record: numbered ints, longs, strings and byte blocks, kept obfuscated in memory, and
	/// nested records in pros. ToByteArray gives the bytes that the constructor from bytes reads.
	/// </summary>
	public class SaveData
	{
		public SecureInt[] ints;
		public SecureLong[] lngs;
		public SecureString[] strs;
		public byte[][] bins;
		public SaveData[] pros;

		/// <summary>A new record: ints and longs 0, strings empty, no blocks, and empty nested records.</summary>
		public SaveData(int intNum, int lngNum, int strNum, int binNum, int proNum)
		{
			ints = new SecureInt[intNum];
			lngs = new SecureLong[lngNum];
			strs = new SecureString[strNum];
			for (int i = 0; i < strNum; i++)
			{
				strs[i] = "";
			}
			bins = new byte[binNum][];
			pros = new SaveData[proNum];
			for (int i = 0; i < proNum; i++)
			{
				pros[i] = new SaveData(0, 0, 0, 0, 0);
			}
		}

		public SaveData(byte[] data) : this(new ByteArrayInputStream(data))
		{
		}

		/// <summary>Each array is its length (-1 for null) and its elements, in the order ToByteArray writes them.</summary>
		private SaveData(InputStream input)
		{
			int n = StreamUtil.ReadInt(input);
			ints = n == -1 ? null : new SecureInt[n];
			for (int i = 0; i < n; i++)
			{
				ints[i] = StreamUtil.ReadInt(input);
			}
			n = StreamUtil.ReadInt(input);
			lngs = n == -1 ? null : new SecureLong[n];
			for (int i = 0; i < n; i++)
			{
				lngs[i] = StreamUtil.ReadLong(input);
			}
			n = StreamUtil.ReadInt(input);
			strs = n == -1 ? null : new SecureString[n];
			for (int i = 0; i < n; i++)
			{
				strs[i] = StreamUtil.ReadString(input);
			}
			n = StreamUtil.ReadInt(input);
			bins = n == -1 ? null : new byte[n][];
			for (int i = 0; i < n; i++)
			{
				bins[i] = StreamUtil.ReadBytes(input);
			}
			n = StreamUtil.ReadInt(input);
			pros = n == -1 ? null : new SaveData[n];
			for (int i = 0; i < n; i++)
			{
				pros[i] = new SaveData(input);
			}
		}

		public byte[] ToByteArray()
		{
			ByteArrayOutputStream output = new ByteArrayOutputStream();
			Write(output);
			return output.ToByteArray();
		}

		private void Write(ByteArrayOutputStream output)
		{
			StreamUtil.WriteInt(output, ints == null ? -1 : ints.Length);
			for (int i = 0; ints != null && i < ints.Length; i++)
			{
				StreamUtil.WriteInt(output, ints[i]);
			}
			StreamUtil.WriteInt(output, lngs == null ? -1 : lngs.Length);
			for (int i = 0; lngs != null && i < lngs.Length; i++)
			{
				StreamUtil.WriteLong(output, lngs[i]);
			}
			StreamUtil.WriteInt(output, strs == null ? -1 : strs.Length);
			for (int i = 0; strs != null && i < strs.Length; i++)
			{
				StreamUtil.WriteString(output, strs[i]);
			}
			StreamUtil.WriteInt(output, bins == null ? -1 : bins.Length);
			for (int i = 0; bins != null && i < bins.Length; i++)
			{
				StreamUtil.Write(output, bins[i], true);
			}
			StreamUtil.WriteInt(output, pros == null ? -1 : pros.Length);
			for (int i = 0; pros != null && i < pros.Length; i++)
			{
				pros[i].Write(output);
			}
		}
	}
}

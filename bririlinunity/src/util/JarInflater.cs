using System.IO;
using System.IO.Compression;

namespace bririlin.unity.util
{
	/// <summary>
	/// Reads the files packed in a resource archive (a zip file, as a jar is). Given a path, the
	/// archive is the asset "path.jar" of the data folder, read through AssetReader.
	/// </summary>
	public class JarInflater
	{
		private ZipArchive zip_;
		private string directory_;

		public JarInflater(byte[] data)
		{
			zip_ = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
		}

		public JarInflater(string path)
		{
			byte[] data = bririlin.unity.io.AssetReader.GetData(path + ".jar");
			if (data == null)
			{
				throw new FileNotFoundException("JarInflater: " + path + ".jar");
			}
			zip_ = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
			int i = path.LastIndexOf('/');
			directory_ = i == -1 ? "" : path.Substring(0, i + 1);
		}

		/// <summary>The folder of the archive under the data folder, or null when it was given as bytes.</summary>
		public string GetDirectory()
		{
			return directory_;
		}

		public bool Exist(string name)
		{
			return zip_.GetEntry(name) != null;
		}

		/// <summary>The unpacked size of the file, or -1 when the archive has no such file.</summary>
		public long GetSize(string name)
		{
			ZipArchiveEntry entry = zip_.GetEntry(name);
			return entry == null ? -1 : entry.Length;
		}

		public byte[] GetData(string name)
		{
			ZipArchiveEntry entry = zip_.GetEntry(name);
			if (entry == null)
			{
				return null;
			}
			using (Stream s = entry.Open())
			{
				MemoryStream ms = new MemoryStream();
				s.CopyTo(ms);
				return ms.ToArray();
			}
		}

		public void Close()
		{
			zip_.Dispose();
		}
	}
}

using System;
using System.IO;

namespace bririlin.unity.io
{
	/// <summary>
	/// The handset record store: numbered stores of numbered records. Each record is a file
	/// under records/&lt;store&gt;/ in the application's data folder.
	/// </summary>
	public class RecordStore
	{
		private readonly int id_;
		private bool open_ = true;

		private RecordStore(int id)
		{
			id_ = id;
		}

		private static string GetFile(int storeId, int recordId)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, "records", storeId.ToString(), recordId.ToString());
		}

		public static RecordStore OpenRecordStore(int id)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(GetFile(id, 0)));
			return new RecordStore(id);
		}

		/// <summary>The bytes of a record; a record never written throws FileNotFoundException.</summary>
		public static byte[] ReadRecord(int storeId, int recordId)
		{
			return File.ReadAllBytes(GetFile(storeId, recordId));
		}

		/// <summary>Replaces the record as a whole: the bytes go to a new file that then takes the record's name.</summary>
		public void WriteRecord(int recordId, byte[] data)
		{
			if (!open_)
			{
				throw new InvalidOperationException("RecordStore " + id_ + " is closed");
			}
			string file = GetFile(id_, recordId);
			File.WriteAllBytes(file + ".tmp", data);
			File.Move(file + ".tmp", file, true);
		}

		public void CloseRecordStore()
		{
			open_ = false;
		}
	}
}

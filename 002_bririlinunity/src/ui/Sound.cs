using System.Collections.Generic;

namespace bririlin.unity.ui
{
	/// <summary>A sound loaded from the data folder.</summary>
	public class SoundBase
	{
		protected string name_;
		protected byte[] data_;

		public void SetName(string name)
		{
			name_ = name;
		}

		public string GetName()
		{
			return name_;
		}

		public void Dispose()
		{
			data_ = null;
		}
	}

	public class SoundOGG : SoundBase
	{
		/// <summary>Loads an Ogg Vorbis file of the data folder; null when it is not there.</summary>
		public static SoundOGG Load(string file)
		{
			string path = file.StartsWith("Data/") ? file.Substring(5) : file;
			byte[] data = bririlin.unity.io.AssetReader.GetData(path);
			if (data == null)
			{
				return null;
			}
			SoundOGG sound = new SoundOGG();
			sound.data_ = data;
			sound.name_ = file;
			return sound;
		}
	}

	/// <summary>Plays the sounds. While suspended, nothing is heard.</summary>
	public class SoundPlayer
	{
		private static SoundPlayer instance_;
		private bool suspended_;

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new SoundPlayer();
			}
			return instance_;
		}

		public bool IsSuspended()
		{
			return suspended_;
		}

		public void Suspend()
		{
			suspended_ = true;
		}

		public void Resume()
		{
			suspended_ = false;
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace bririlin.unity.ui
{
	/// <summary>A sound loaded from the data folder.</summary>
	public class SoundBase
	{
		public const int STATE_PLAY = 2;
		internal const int STATE_STOP = 0;

		protected string name_;
		/// <summary>How long one play lasts, in milliseconds.</summary>
		protected long length_;
		internal int state_ = STATE_STOP;
		internal bool loop_;
		internal long playBegin_;
		private AudioSource source_;

		public void SetName(string name)
		{
			name_ = name;
		}

		public string GetName()
		{
			return name_;
		}

		/// <summary>STATE_PLAY from a play until it is stopped or, unless it loops, has run its length.</summary>
		public int GetState()
		{
			if (state_ == STATE_PLAY && !loop_ && Environment.TickCount64 - playBegin_ >= length_)
			{
				state_ = STATE_STOP;
			}
			return state_;
		}

		/// <summary>The engine's source that plays this sound, made at its first play.</summary>
		internal AudioSource GetSource()
		{
			if (source_ == null)
			{
				source_ = new AudioSource();
				// The length in milliseconds, as samples at 1000 a second.
				source_.clip = AudioClip.Create(name_, (int)length_, 1, 1000, false);
			}
			return source_;
		}

		public void Dispose()
		{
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
			sound.name_ = file;
			sound.length_ = Length(data);
			return sound;
		}

		/// <summary>
		/// The length in milliseconds: the last page's sample position over the sample rate of
		/// the Vorbis header in the first page; 0 when the data does not show them.
		/// </summary>
		private static long Length(byte[] data)
		{
			if (data.Length < 27 || data[0] != 'O' || data[1] != 'g' || data[2] != 'g' || data[3] != 'S')
			{
				return 0;
			}
			int header = 27 + data[26];
			if (data.Length < header + 16)
			{
				return 0;
			}
			long rate = BitConverter.ToUInt32(data, header + 12);
			for (int i = data.Length - 27; i >= 0; i--)
			{
				if (data[i] == 'O' && data[i + 1] == 'g' && data[i + 2] == 'g' && data[i + 3] == 'S')
				{
					long samples = BitConverter.ToInt64(data, i + 6);
					return rate > 0 && samples > 0 ? samples * 1000 / rate : 0;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Plays the sounds through the engine's audio, one source a sound. While suspended, the
	/// playing sounds are paused.
	/// </summary>
	public class SoundPlayer
	{
		private static SoundPlayer instance_;
		private bool suspended_;
		private readonly List<SoundBase> playing_ = new List<SoundBase>();

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new SoundPlayer();
			}
			return instance_;
		}

		/// <summary>Plays the sound from its start; a looping sound plays until it is stopped.</summary>
		public void Play(SoundBase sound, bool loop)
		{
			sound.state_ = SoundBase.STATE_PLAY;
			sound.loop_ = loop;
			sound.playBegin_ = Environment.TickCount64;
			AudioSource source = sound.GetSource();
			source.loop = loop;
			source.Play();
			if (suspended_)
			{
				source.Pause();
			}
			lock (playing_)
			{
				// Sounds that have run their length are no longer kept.
				for (int i = playing_.Count - 1; i >= 0; i--)
				{
					if (playing_[i] == sound || playing_[i].GetState() != SoundBase.STATE_PLAY)
					{
						playing_.RemoveAt(i);
					}
				}
				playing_.Add(sound);
			}
		}

		public void Stop(SoundBase sound)
		{
			sound.state_ = SoundBase.STATE_STOP;
			sound.GetSource().Stop();
			lock (playing_)
			{
				playing_.Remove(sound);
			}
		}

		/// <summary>The volume of the sound, in percent.</summary>
		public void SetVolume(SoundBase sound, int volume)
		{
			sound.GetSource().volume = volume / 100f;
		}

		public void Suspend()
		{
			if (!suspended_)
			{
				suspended_ = true;
				lock (playing_)
				{
					foreach (SoundBase sound in playing_)
					{
						sound.GetSource().Pause();
					}
				}
			}
		}

		public void Resume()
		{
			if (suspended_)
			{
				suspended_ = false;
				lock (playing_)
				{
					foreach (SoundBase sound in playing_)
					{
						sound.GetSource().UnPause();
					}
				}
			}
		}
	}
}

using bririlin.common.cfg;
using bririlin.unity.ui;
using form;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>The settings' rows of the music's and the effects' volumes.</summary>
		private const int VOLUME_BGM = 0;
		private const int VOLUME_SE = 1;

		/// <summary>The music that plays, or that follows the jingle once it has played.</summary>
		private SoundBase bgm_;
		private SoundBase jingle_;

		/// <summary>
		/// Sends the guild's rating (the team's rank and technology) to the online ranking, which
		/// the trial build does not have.
		/// </summary>
		public void StartUpdateGuildRankOrTechnology()
		{
			if (!Config.TRIAL_VERSION)
			{
				// The team's record (number 0) gets its rank and the sum of its technologies' levels.
				bririlin.unity.system.GameDataRecord rec = new bririlin.unity.system.GameDataRecord(0);
				rec.Add("rank", (long)(int)save_.ints[24]);
				long technology = 0;
				foreach (data.TechnologyData t in technologyData_)
				{
					if (t != null)
					{
						technology += t.level_;
					}
				}
				rec.Add("technology", technology);
				new java.lang.JThread(() =>
				{
					try
					{
						system.BririlinService.GetInstance().ConnectGameData(rec);
					}
					catch (System.Exception e)
					{
						bririlin.unity.util.Log.Error("guild rating", e);
					}
				}).Start();
			}
		}

		//============ サウンド
		public void PlaySe(int id)
		{
			Play(resSound_.sound[id], false, VOLUME_SE);
		}

		/// <summary>The music plays on until another is asked for; asking again for the same one changes nothing.</summary>
		public void PlayBgm(int id)
		{
			SoundBase bgm = resSound_.sound[id];
			if (bgm == bgm_)
			{
				return;
			}
			if (bgm_ != null)
			{
				SoundPlayer.GetInstance().Stop(bgm_);
			}
			bgm_ = bgm;
			UpdateSound();
		}

		/// <summary>Stops the music, plays the jingle once, and then the music nextBgm.</summary>
		public void PlayJingle(int id, int nextBgm)
		{
			if (bgm_ != null)
			{
				SoundPlayer.GetInstance().Stop(bgm_);
			}
			if (jingle_ != null)
			{
				SoundPlayer.GetInstance().Stop(jingle_);
			}
			bgm_ = resSound_.sound[nextBgm];
			jingle_ = resSound_.sound[id];
			Play(jingle_, false, VOLUME_BGM);
		}

		/// <summary>
		/// Each frame: the settings' music volume applies to the jingle and the music (muted, they
		/// stop), and the music starts again once no jingle plays.
		/// </summary>
		public void UpdateSound()
		{
			SoundPlayer player = SoundPlayer.GetInstance();
			int volume = GetVolume(VOLUME_BGM);
			if (jingle_ != null && jingle_.GetState() == SoundBase.STATE_PLAY)
			{
				if (volume == 0)
				{
					player.Stop(jingle_);
				}
				player.SetVolume(jingle_, volume);
				return;
			}
			if (bgm_ == null)
			{
				return;
			}
			if (volume == 0)
			{
				if (bgm_.GetState() == SoundBase.STATE_PLAY)
				{
					player.Stop(bgm_);
				}
				return;
			}
			player.SetVolume(bgm_, volume);
			if (bgm_.GetState() != SoundBase.STATE_PLAY)
			{
				player.Play(bgm_, true);
			}
		}

		/// <summary>Plays the sound at the volume of the settings' row; a muted row plays nothing.</summary>
		private void Play(SoundBase sound, bool loop, int row)
		{
			int volume = GetVolume(row);
			if (volume > 0)
			{
				SoundPlayer.GetInstance().SetVolume(sound, volume);
				SoundPlayer.GetInstance().Play(sound, loop);
			}
		}

		/// <summary>The volume that the settings keep for the row, in percent of the row's top step.</summary>
		private int GetVolume(int row)
		{
			return (int)sysSave_.ints[SubForm.CONFIG_SYSI + row] * 100 / (SubForm.CONFIG_VALUE_NAMES[row].Length - 1);
		}
	}
}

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

		// The columns of a pupil's record that the start reads: its mercenary and helper counts, then the gifts it earned.
		private static readonly string[] PUPIL_LOGIN_COLUMNS = { "mercenary", "helper", "gift_point", "gift_gold", "gift_medal" };

		// While the start's read runs, the base holds 活動報告 back: the report pays and clears the counts as it opened with them.
		public bool pupilLoginReading_;

		/// <summary>
		/// At the start a registered team reads its friends anew, and the pupils' records: their ratings, and
		/// their counts and their gifts up to the login's maxima (the rest stays on the server for the next
		/// start) go into pupilLoginInfo_, which the base shows as 活動報告.
		/// </summary>
		public void StartPupilLogin()
		{
			system.friend.MyFriend friend = system.friend.MyFriend.GetInstance();
			if (!friend.CheckRegistFriend())
			{
				return;
			}
			string team = friend.friSave_.strs[0].Get();
			pupilLoginReading_ = true;
			bririlin.unity.system.GameDataRecord[] recs = new bririlin.unity.system.GameDataRecord[pupilList_.Size()];
			data.Character[] pupils = new data.Character[recs.Length];
			for (int i = 0; i < recs.Length; i++)
			{
				pupils[i] = (data.Character)pupilList_.ElementAt(i);
				recs[i] = new bririlin.unity.system.GameDataRecord(pupils[i].pupilNumber_);
				foreach (string column in PUPIL_LOGIN_COLUMNS)
				{
					recs[i].Add(column);
				}
				for (int k = 1; k <= data.Character.ESTIMATION_STARS; k++)
				{
					recs[i].Add("es" + k);
				}
			}
			long[] max = { int.MaxValue, int.MaxValue, GetLoginPointMax(), GetLoginGoldMax(), System.Math.Max(GetLoginMedalMax(), 0) };
			new java.lang.JThread(() =>
			{
				try
				{
					friend.CgiRegistFriend(team, -1);
					system.BririlinService ser = system.BririlinService.GetInstance();
					ser.ConnectGameData(recs);
					int[] info = new int[PUPIL_LOGIN_COLUMNS.Length];
					bririlin.unity.system.GameDataRecord[] takes = new bririlin.unity.system.GameDataRecord[recs.Length];
					for (int i = 0; i < recs.Length; i++)
					{
						takes[i] = new bririlin.unity.system.GameDataRecord(recs[i].GetNumber());
						for (int k = 0; recs[i].Exist() && k < info.Length; k++)
						{
							long value = System.Math.Min(recs[i].GetValue(PUPIL_LOGIN_COLUMNS[k]), max[k] - info[k]);
							info[k] += (int)value;
							if (k >= 2)
							{
								takes[i].Add(PUPIL_LOGIN_COLUMNS[k], PUPIL_LOGIN_COLUMNS[k] + "-" + value);
							}
						}
					}
					ser.ConnectGameData(takes);
					bririlin.unity.system.BririlinBase.PostAsyncConnect(() =>
					{
						// Each pupil's ratings (es1-es3: the helpers' 評価を送信) as its record holds them.
						for (int i = 0; i < recs.Length; i++)
						{
							for (int k = 0; recs[i].Exist() && k < data.Character.ESTIMATION_STARS; k++)
							{
								pupils[i].estimation_[k] = (int)recs[i].GetValue("es" + (k + 1));
							}
						}
						pupilLoginInfo_[0] = info[0];
						pupilLoginInfo_[1] = info[1];
						for (int k = 2; k < info.Length; k++)
						{
							pupilLoginInfo_[k] += info[k];
						}
						pupilLoginReading_ = false;
						AutoSave();
					});
				}
				catch (System.Exception e)
				{
					bririlin.unity.util.Log.Error("pupil login", e);
					pupilLoginReading_ = false;
				}
			}).Start();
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

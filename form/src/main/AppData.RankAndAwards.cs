using bririlin.unity.util;
using data;
using form;
using java.util;

namespace main
{
	public partial class AppData
	{
		/// <summary>The team climbs num ranks (one when none is given); the stamina is full again (RANKUP's second page).</summary>
		public void RankUp(int num = 0)
		{
			save_.ints[EnumISave.STAR_RANK.num_] = (SecureInt)((int)save_.ints[EnumISave.STAR_RANK.num_] + System.Math.Max(num, 1));
			ExecuteScript(new int[] { 17, 0 }, false, null, null, null);
		}

		/// <summary>A guest of GUESTCHARAS (by character id) comes to the base or leaves: its row's bit, and the guest at hand.</summary>
		public void SetGuestChara(int id, bool on)
		{
			int bits = (int)save_.ints[SubForm.TYPE_NEW_PARTS];
			foreach (int[] row in GUESTCHARAS)
			{
				if (row[0] == id)
				{
					bits = on ? bits | 1 << row[2] : bits & ~(1 << row[2]);
				}
			}
			save_.ints[SubForm.TYPE_NEW_PARTS] = (SecureInt)bits;
			if (on || (int)save_.ints[AppDefine.IS_GUEST_CHARA] == id)
			{
				save_.ints[AppDefine.IS_GUEST_CHARA] = (SecureInt)(on ? id : -1);
			}
		}

		/// <summary>The medals (decorations) of which at least one rank is earned.</summary>
		public int GetAcquireDecorations()
		{
			int count = 0;
			foreach (DecorationData deco in decorationData_)
			{
				if (deco != null && deco.acquireRank_ > 0)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>A medal awarded and not yet announced, or one whose counted value reaches its next rank's goal (opcode 35), opens ACQUIRE_DECORATION; null when none.</summary>
		public bririlin.unity.form.FormBase AwardDecoration()
		{
			foreach (DecorationData deco in decorationData_)
			{
				// An award whose notice was not shown (opcode 35 with a third word 0, the debug menu's 勲章受章) shows it now.
				if (deco != null && deco.acquireOk_)
				{
					form.SubForm f = new form.SubForm(form.SubForm.TYPE_ACQUIRE_DECORATION);
					f.decoration_ = deco;
					Push(f);
					return f;
				}
				if (deco != null && !deco.acquireOk_ && !deco.CheckRankMax() && deco.GetAcquireValue()[0] >= deco.GetAcquireValue()[1])
				{
					return ExecuteScript(new int[][] { new int[] { 35, deco.id_ } });
				}
			}
			return null;
		}

		/// <summary>Today as days since 1970, local time.</summary>
		public static long GetLoginDay()
		{
			return (long)System.DateTimeOffset.FromUnixTimeMilliseconds(GetTimeMillis()).ToLocalTime().Date.Subtract(new System.DateTime(1970, 1, 1)).TotalDays;
		}

		private bool loginBonus_;

		/// <summary>
		/// On the first start of a day the streak of days in a row (save ints[100]) grows, or starts
		/// again at 1, and the day's news (おしらせ) opens; after it, the login bonus.
		/// </summary>
		public form.SubForm GetLoginForm()
		{
			long today = GetLoginDay();
			if ((long)save_.lngs[AppDefine.LS_LOGIN_DAY] != today)
			{
				bool next = (long)save_.lngs[AppDefine.LS_LOGIN_DAY] == today - 1;
				save_.ints[form.SubForm.TYPE_PAWN_SHOP] = next ? (int)save_.ints[form.SubForm.TYPE_PAWN_SHOP] + 1 : 1;
				save_.lngs[AppDefine.LS_LOGIN_DAY] = today;
				loginBonus_ = true;
				System.DateTime date = System.DateTimeOffset.FromUnixTimeMilliseconds(GetTimeMillis()).ToLocalTime().DateTime;
				form.SubForm news = new form.SubForm(form.SubForm.TYPE_LOGIN_NEWS);
				news.list1_ = new int[] { date.Year, date.Month, date.Day, (int)date.DayOfWeek };
				return news;
			}
			if (loginBonus_)
			{
				loginBonus_ = false;
				return new form.SubForm(form.SubForm.TYPE_LOGIN_BONUS);
			}
			return null;
		}

		/// <summary>The day's bonus (a bit of calendarBonus_ by CALBONUSTEXT row) on or off.</summary>
		public void SetCalendarBonus(int id, bool on)
		{
			calendarBonus_ = on ? calendarBonus_ | 1 << id : calendarBonus_ & ~(1 << id);
		}

		/// <summary>{count, point} of each PLAYPOINTTEXTS row: the percent explored, photos, towns' growth, medals.</summary>
		public long[][] GetPlayPointDetails()
		{
			long[][] details = JTool.MakeArray<long[][]>(PLAYPOINTTEXTS.Length, PLAYPOINT_DETAIL_NUM);
			foreach (StageData stage in stageData_)
			{
				if (stage != null)
				{
					details[0][0] += stage.achieveRatio_ / 100;
					// A point for each percent explored and 100 a goal reached.
					details[0][1] += stage.achieveRatio_ / 100 + stage.clearCnt_ * 100L;
				}
			}
			foreach (CreatureData creature in creatureData_)
			{
				if (creature != null)
				{
					details[1][0] += creature.photoCount_;
					details[1][1] += creature.photoPoint_;
				}
			}
			foreach (TownData town in townData_)
			{
				if (town != null)
				{
					// A point each percent a town has grown.
					details[2][0] += town.GetGrowth() / 100;
				}
			}
			details[2][1] = details[2][0];
			details[3][0] = GetAcquireDecorations();
			details[3][1] = details[3][0];
			return details;
		}
	}
}

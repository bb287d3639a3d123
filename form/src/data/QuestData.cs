using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A quest of the data tables.</summary>
	public class QuestData : BaseData
	{
		public const int FLAG_MINI = 1;

		public const int TYPE_ITEM = 0;
		public const int TYPE_MONEY = 3;
		public const int TYPE_ESCAPE = 5;
		public const int TYPE_ESCAPE2 = 6;
		public const int TYPE_ESCAPE3 = 7;

		// Indexes into a quest's questData_ for an item quest.
		public const int ARRAY_TARGET_NUM = 0;
		public const int ARRAY_COUNT = 1;

		// Filled from the data files.
		public static string[] QUESTTYPENAMES;

		public int icon_;
		// The quest's kind, its target values (Quest.questData_), prizes {kind, packed element, count}, stamina and stage.
		public int questType_;
		public int[] questData_;
		public int[][] prizes_;
		public int stamina_;
		public int stage_;
		public int client_;
		public int completeClient_;
		public long completeDate_;
		public int dropItem_ = -1;
		public int dropItemNum_;
		public int prizeRankPoint_;
		public string prizeText_;
		public int[][] findsScript_;
		public int[][] execsScript_;
		public int[][] successScript_;
		public int[][] failureScript_;
		public int[][] bossScript_;
		public int[][] bossWinScript_;
		public int[][] bossLoseScript_;
		public int[][] goalScript_;

		public string GetName()
		{
			return name_;
		}

		public int GetIcon()
		{
			return icon_;
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, completeClient_);
			StreamUtil.WriteLong(bout, completeDate_);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			completeClient_ = StreamUtil.ReadInt(input);
			completeDate_ = StreamUtil.ReadLong(input);
		}
	}
}

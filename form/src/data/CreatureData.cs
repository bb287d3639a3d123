using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using java.io;

namespace data
{
	/// <summary>A creature of the monster book, with the player's photo record of it.</summary>
	public class CreatureData : BaseData
	{
		// Photo points given by each photo rank; filled from the data files.
		public static int[] PHOTORANKPOINT;

		public int image_ = -1;
		public int seb_;
		public int shape_;
		public int baseArea_;
		public int attribute_;
		public int strength_;
		public int photoPointMax_;
		public int[][] actionData_;
		public string[] actionTexts_;
		public string[] actionTextsAfter_;
		public int[] habitats_;
		public int[] dropItemList_;
		public bool[] findDropItems_;

		public int photoPoint_;
		public int photoBestRank_ = -1;
		public int photoBestStage_;
		public int photoBestChara_;
		public int photoCount_;
		public bool photoNew_;
		public bool photoRead_;

		public string GetActionText(int action)
		{
			return actionTexts_[action];
		}

		public string GetActionTextAfter(int action)
		{
			return actionTextsAfter_[action];
		}

		/// <summary>How often the creature appears on the given landform area.</summary>
		public int GetHabitatRatio(int area)
		{
			return habitats_[area];
		}

		public int GetPhotoPointMax()
		{
			return photoPointMax_;
		}

		public int GetShapeIndex()
		{
			return shape_;
		}

		public Seb GetSeb()
		{
			return main.AppData.GetInstance().resField_.seb[seb_];
		}

		/// <summary>Prepares the creature's resources for a battle.</summary>
		public void Use()
		{
			// Met on a field: the book shows it from now on.
			if (state_ == 0)
			{
				ChangeState(1);
			}
		}

		public override void Serialize(ByteArrayOutputStream bout)
		{
			base.Serialize(bout);
			StreamUtil.WriteInt(bout, photoPoint_);
			StreamUtil.WriteInt(bout, photoBestRank_);
			StreamUtil.WriteInt(bout, photoBestStage_);
			StreamUtil.WriteInt(bout, photoBestChara_);
			StreamUtil.WriteInt(bout, photoCount_);
			StreamUtil.WriteBoolean(bout, photoNew_);
			StreamUtil.WriteBoolean(bout, photoRead_);
			StreamUtil.WriteArray(bout, findDropItems_, 1);
		}

		public override void Deserialize(InputStream input)
		{
			base.Deserialize(input);
			photoPoint_ = StreamUtil.ReadInt(input);
			photoBestRank_ = StreamUtil.ReadInt(input);
			photoBestStage_ = StreamUtil.ReadInt(input);
			photoBestChara_ = StreamUtil.ReadInt(input);
			photoCount_ = StreamUtil.ReadInt(input);
			photoNew_ = ReadBoolean(input);
			photoRead_ = ReadBoolean(input);
			findDropItems_ = ReadBooleans(input);
		}
	}
}

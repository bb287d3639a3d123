using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using game;
using game.field;
using java.util;

namespace main
{
	/// <summary>The battle's helpers: targets, enchants, the aura gauge, cards, the effects, vapour and the depth-sorted objects.</summary>
	public partial class AppData
	{
		// The aura gauge that fills a level.
		public const int AURA_GAUGE_MAX = 100;

		// Per layer, the objects to draw: {type, id, z, seb, frame, x, y, a, b, c} (x, y as ints).
		private Vector[] zsortObjects_ = { new Vector(), new Vector(), new Vector() };
		private Vector effect3D_ = new Vector();
		// The aura gauge of each character id in the battle.
		private int[] auraGauge_;

		public BulletData[] bulletData_;

		/// <summary>The bullet kind, read from Data/bullet.tsv on first use.</summary>
		public BulletData GetBulletData(int id)
		{
			if (bulletData_ == null)
			{
				bulletData_ = LoadTable<BulletData>("bullet.tsv");
			}
			return bulletData_[id];
		}

		/// <summary>A wiped-out group's planes shot down in the area are lost (state 1): out of the hangar into the salvage list.</summary>
		public Vector LoseAirplanes(FieldGroup group, int area)
		{
			Vector lost = new Vector();
			foreach (FieldUnit unit in group.units_)
			{
				Airplane plane = unit == null ? null : unit.fighter_.airplane_;
				if (plane == null || !unit.fighter_.IsShootDown() || !airplanes_.Contains(plane))
				{
					continue;
				}
				plane.state_ = 1;
				plane.fallField_ = area;
				plane.lostTime_ = GetTimeMillis();
				airplanes_.RemoveElement(plane);
				salvageAirplanes_.AddElement(plane);
				lost.AddElement(plane);
			}
			return lost;
		}

		/// <summary>For each side (0 the unit's own, 1 the one it fights), a target per front slot.</summary>
		public BattleTarget[][] MakeTargetMap(FieldUnit unit, SkillData skill, Parts parts, int index, ItemData item)
		{
			FieldGroup[] groups = { unit.group_, unit.group_.target_ };
			BattleTarget[][] map = new BattleTarget[groups.Length][];
			for (int n = 0; n < groups.Length; n++)
			{
				map[n] = new BattleTarget[groups[n].units_.Length];
				for (int i = 0; i < map[n].Length; i++)
				{
					map[n][i] = new BattleTarget(groups[n].units_[i], groups[n], skill, parts, index, item, unit);
				}
			}
			return map;
		}

		/// <summary>{cards of that type in hand, the level the combo adds}.</summary>
		public int[] GetCardComboLevel(int type, int value)
		{
			int count = 0;
			for (int i = 0; i < cards_.Size(); i++)
			{
				if (((Card)cards_.ElementAt(i)).type_ == type)
				{
					count++;
				}
			}
			// Each other card of the same type in hand adds one level.
			return new int[] { count, Math.Max(count - 1, 0) };
		}

		public void AddAuraGauge(Character pilot, int value, bool popup, Card card)
		{
			if (auraGauge_ == null || auraGauge_.Length != characters_.Length)
			{
				auraGauge_ = new int[characters_.Length];
			}
			auraGauge_[pilot.id_] += value;
			auraGaugeUpCardInfo_ = card == null ? null : new int[] { pilot.id_, card.type_, card.value_, 0 };
		}

		/// <summary>A full gauge raises its character's aura level by one.</summary>
		public void UpdateAuraGauge()
		{
			if (auraGaugeUpCardInfo_ != null && ++auraGaugeUpCardInfo_[3] >= 30)
			{
				auraGaugeUpCardInfo_ = null;
			}
			for (int i = 0; auraGauge_ != null && i < auraGauge_.Length; i++)
			{
				while (auraGauge_[i] >= AURA_GAUGE_MAX)
				{
					auraGauge_[i] -= AURA_GAUGE_MAX;
					characters_[i].auraLevel_++;
				}
			}
		}

		public void DelEnchant(Fighter fighter, int skillId)
		{
			for (int i = fighter.enchants_.Size() - 1; i >= 0; i--)
			{
				if (((Fighter.Enchant)fighter.enchants_.ElementAt(i)).skillId_ == skillId)
				{
					fighter.enchants_.RemoveElementAt(i);
				}
			}
			fighter.UpdateStatus(true);
		}

		public void DelEnchant(Fighter fighter, Fighter.Enchant enchant)
		{
			fighter.enchants_.RemoveElement(enchant);
			fighter.UpdateStatus(true);
		}

		/// <summary>Grants the photo bonuses whose points the scouting total (save 124) has reached; save 125 counts those given.</summary>
		public void UpdatePhotoBonus()
		{
			int given = (int)save_.ints[125];
			while (given < photoBonusData_.Length && photoBonusData_[given] != null && (int)save_.ints[124] >= photoBonusData_[given].points_)
			{
				AddPopupMessage(0, photoBonusData_[given].name_);
				// Opcode 43 opens PHOTO_BONUS with the prize, which closing it gives.
				ExecuteScript(new int[][] { new int[] { 43, photoBonusData_[given].item_, photoBonusData_[given].itemNum_ } });
				given++;
			}
			save_.ints[125] = (SecureInt)given;
		}

		public Effect AddEffectObject(Viewport view, Fighter fighter, int[] effects, int x, int y, int z, int h, int type = 0, float[] rotate = null)
		{
			Effect e = null;
			for (int i = 0; i < effects.Length; i++)
			{
				e = AddEffectObject(view, fighter, effects[i], x, y, z, h, type, rotate);
			}
			return e;
		}

		public Effect AddEffectObject(Viewport view, Fighter fighter, int effect, int x, int y, int z, int h, int type = 0, float[] rotate = null, int scale = 100, int option = 0)
		{
			Effect e = new Effect();
			e.view_ = view;
			e.fighter_ = fighter;
			e.effect_ = effect;
			e.x_ = x;
			e.y_ = y;
			e.z_ = z;
			e.h_ = h;
			effectObjects_.AddElement(e);
			return e;
		}

		public void AddEffectMiss(Viewport view, Fighter fighter, int x, int y, int z, int h)
		{
			Effect e = AddEffectObject(view, fighter, -1, x, y, z, h);
			e.text_ = "MISS";
			e.color_ = Graphics.GetColorOfRGB(200, 200, 255);
			e.dy_ = -1;
		}

		/// <summary>The damage number rises from the hit point; a critical shows in yellow.</summary>
		public void AddEffectDamage(Viewport view, Fighter fighter, int damage, bool critical, int x, int y, int z, int h, int dx, int dy, int life)
		{
			Effect e = AddEffectObject(view, fighter, -1, x, y, z, h);
			e.text_ = "" + damage;
			e.color_ = critical ? Graphics.GetColorOfRGB(255, 255, 0) : Graphics.GetColorOfRGB(255, 255, 255);
			e.dx_ = dx / 5;
			e.dy_ = dy - 1;
			e.life_ = life * 3;
		}

		public void UpdateEffectObjects()
		{
			for (int i = effectObjects_.Size() - 1; i >= 0; i--)
			{
				Effect e = (Effect)effectObjects_.ElementAt(i);
				if (e.wait_ > 0)
				{
					e.wait_--;
					continue;
				}
				e.Move(e.dx_, e.dy_, 0, 0);
				if (++e.frame_ >= e.life_)
				{
					effectObjects_.RemoveElementAt(i);
				}
			}
		}

		/// <summary>Puts the view's started effects into the z-sort list (type 4, id the effect's index).</summary>
		public void RenderEffectObjects(Viewport view, int originX, int originY)
		{
			for (int i = 0; i < effectObjects_.Size(); i++)
			{
				Effect e = (Effect)effectObjects_.ElementAt(i);
				if (e.view_ == view && e.wait_ == 0)
				{
					InsertGameObject(0, 4, i, e.h_, e.effect_, e.frame_, originX + e.x_, originY + e.y_ - e.z_);
				}
			}
		}

		public void ClearEffect3D()
		{
			effect3D_.RemoveAllElements();
		}

		public void UpdateEffect3D()
		{
			for (int i = effect3D_.Size() - 1; i >= 0; i--)
			{
				Effect e = (Effect)effect3D_.ElementAt(i);
				if (++e.frame_ >= e.life_)
				{
					effect3D_.RemoveElementAt(i);
				}
			}
		}

		public void DrawEffect3D(Viewport view, int originX, int originY)
		{
			for (int i = 0; i < effect3D_.Size(); i++)
			{
				Effect e = (Effect)effect3D_.ElementAt(i);
				if (e.view_ == view)
				{
					InsertGameObject(0, 0, i, e.h_, e.effect_, e.frame_, originX + e.x_, originY + e.y_ - e.z_);
				}
			}
		}

		public void ClearVapour(Viewport view)
		{
			ClearVapour();
		}

		/// <summary>A vapour entry {x, y, h, life, ...} fades out as its life (index 3) runs down.</summary>
		public void UpdateVapour()
		{
			for (int i = vapourList_.Size() - 1; i >= 0; i--)
			{
				int[] v = (int[])vapourList_.ElementAt(i);
				if (--v[3] <= 0)
				{
					vapourList_.RemoveElementAt(i);
				}
			}
		}

		public void RenderVapour(Viewport view, int originX, int originY)
		{
			for (int i = 0; i < vapourList_.Size(); i++)
			{
				int[] v = (int[])vapourList_.ElementAt(i);
				InsertGameObject(0, 1, -1, v[1] - 1, -1, 0, originX + v[0], originY + v[1] - v[2], Graphics.GetColorOfRGB(255, 255, 255), v[3], 2);
			}
		}

		/// <summary>The sky behind everything: a rectangle of the view's size at the farthest depth.</summary>
		public void RenderZBackGround(Viewport view, Field field, int frame)
		{
			int[] r = view.GetViewRect();
			InsertGameObject(0, 1, -1, int.MinValue, -1, 0, r[0], r[1], Graphics.GetColorOfRGB(120, 180, 240), r[2], r[3]);
		}

		public void ClearZSortObjects(int layer = -1)
		{
			for (int i = 0; i < zsortObjects_.Length; i++)
			{
				if (layer == -1 || layer == i)
				{
					zsortObjects_[i].RemoveAllElements();
				}
			}
		}

		/// <summary>
		/// type 0: sprite seb/frame of resGame_ (alpha a); 1: a rectangle of colour a, size b×c; 2: the body
		/// pose seb/frame of character id; 3: sprite seb/frame of resHangar_; 4: effect object id; 23: sprite
		/// seb/frame of resPub_. Types 2 and 23 draw the layers b&gt;&gt;16 to (b&gt;&gt;8)&amp;255 only.
		/// </summary>
		public void InsertGameObject(int layer, int type, int id, int z, int seb, int frame, float x, float y, int a = 0, int b = 0, int c = 0)
		{
			zsortObjects_[layer].AddElement(new int[] { type, id, z, seb, frame, (int)x, (int)y, a, b, c });
		}

		/// <summary>Sorts the layer far to near (smaller z first); equal depths keep their order.</summary>
		public void Zsort(int layer)
		{
			Vector v = zsortObjects_[layer];
			for (int i = 1; i < v.Size(); i++)
			{
				for (int j = i; j > 0 && ((int[])v.ElementAt(j - 1))[2] > ((int[])v.ElementAt(j))[2]; j--)
				{
					Util.ArrayChange(v, j - 1, j);
				}
			}
		}

		public void DrawZSortObjects(Graphics g, int layer, bool clear)
		{
			Zsort(layer);
			Vector v = zsortObjects_[layer];
			for (int i = 0; i < v.Size(); i++)
			{
				int[] o = (int[])v.ElementAt(i);
				if (o[0] == 0)
				{
					resGame_.DrawSeb(g, o[5], o[6], o[3], o[4]);
				}
				else if (o[0] == 1)
				{
					int alpha = (o[7] >> 24) & 0xff;
					g.SetColor((o[7] >> 16) & 0xff, (o[7] >> 8) & 0xff, o[7] & 0xff, alpha == 0 ? 255 : alpha);
					g.FillRect(o[5], o[6], o[8], o[9]);
				}
				else if (o[0] == 2)
				{
					DrawHumanLayers(g, o[5], o[6], o[3], o[4], characters_[o[1]], o[8] >> 16, o[8] >> 8 & 255);
				}
				else if (o[0] == 3)
				{
					resHangar_.DrawSeb(g, o[5], o[6], o[3], o[4]);
				}
				else if (o[0] == 23)
				{
					for (int l = o[8] >> 16; l <= (o[8] >> 8 & 255); l++)
					{
						resPub_.DrawSeb(g, o[5], o[6], o[3], o[4], l);
					}
				}
				else if (o[1] < effectObjects_.Size())
				{
					Effect e = (Effect)effectObjects_.ElementAt(o[1]);
					if (e.text_ != null)
					{
						g.SetColor(e.color_);
						g.DrawString(e.text_, o[5], o[6], Graphics.HCENTER);
					}
					else
					{
						resEffect_.DrawSeb(g, o[5], o[6], o[3], o[4]);
					}
				}
			}
			if (clear)
			{
				v.RemoveAllElements();
			}
		}

		/// <summary>An enchant's icon: its skill's icon, or its item's; an empty slot (null) draws nothing.</summary>
		public void DrawEnchantIcon(Graphics g, int x, int y, Fighter.Enchant enchant)
		{
			if (enchant == null)
			{
				return;
			}
			if (enchant.skillId_ != -1)
			{
				DrawIcon(g, x, y, skillData_[enchant.skillId_].icon_, false);
			}
			else
			{
				DrawIcon(g, x, y, itemData_[enchant.itemId_]);
			}
		}

		/// <summary>A small card: a 12×16 frame in its type's colour with its value.</summary>
		public void DrawCardMini(Graphics g, int x, int y, int type, int value, int anchor)
		{
			int w = 12;
			if ((anchor & Graphics.RIGHT) != 0)
			{
				x -= w;
			}
			else if ((anchor & Graphics.HCENTER) != 0)
			{
				x -= w / 2;
			}
			g.SetColor(Card.TYPE_COLORS[type]);
			g.FillRect(x, y, w, 16);
			g.SetColor(255, 255, 255);
			g.DrawString("" + value, x + w / 2, y + 2, Graphics.HCENTER);
		}
	}
}

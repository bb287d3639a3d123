using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using bririlin.unity.io;
using bririlin.unity.ui;
using data;
using game;
using java.lang;

// The data files, under Data/ of the game's resource folder, UTF-8 text:
// - A table (xxx.tsv): a header row naming the class's fields, then one record a line; cells are
//   tab-separated. A record goes to the index of its id_ (in file order for a class without id_).
// - A list of fields (xxx_static.tsv): one "field<TAB>value" a line; a class's static fields, or AppData's.
// - A text table (xxx.txt): one entry a line.
// Values: int, long, short, float, bool (1/0), string ("\n" is a line break); arrays nest their
// separators from the innermost out as "," ";" "/" "|". An empty cell keeps the field's default;
// "-" is an empty array or string. Lines that start with "#" are comments.
namespace main
{
	public partial class AppData : SaveRecorder
	{
		private static readonly string[] ARRAY_SEPARATORS = { "|", "/", ";", "," };
		// Slots of the adventure inventory (the tools carried on a sortie).
		private const int ADV_INVENTORY_SLOTS = 3;

		// A packed element id: kind (0 item, 1 parts, 2 plane) * 100000 + level * 10000 + quality * 1000 + data index.
		public const int PACK_KIND = 100000;
		public const int PACK_LEVEL = 10000;
		public const int PACK_QUALITY = 1000;

		/// <summary>Fills the data tables from the files under Data/ of the game's resource folder.</summary>
		public void LoadData()
		{
			LoadFields(null, typeof(Character), "character_static.tsv");
			LoadFields(null, typeof(AirplaneData), "airplane_static.tsv");
			LoadFields(null, typeof(AreaData), "area_static.tsv");
			LoadFields(null, typeof(AttributeData), "attribute_static.tsv");
			LoadFields(null, typeof(CreatureData), "creature_static.tsv");
			LoadFields(null, typeof(ItemData), "item_static.tsv");
			LoadFields(null, typeof(PartsData), "parts_static.tsv");
			LoadFields(null, typeof(QuestData), "quest_static.tsv");
			LoadFields(null, typeof(TrainingData), "training_static.tsv");
			LoadFields(null, typeof(Fighter), "fighter_static.tsv");
			LoadFields(this, typeof(AppData), "app_static.tsv");
			LoadFields(null, typeof(form.SubForm), "subform_static.tsv");

			airplaneData_ = LoadTable<AirplaneData>("airplane.tsv");
			areaData_ = LoadTable<AreaData>("area.tsv");
			// The challenge dungeon is the table's (first) area of type 1.
			challengeArea_ = null;
			foreach (AreaData a in areaData_)
			{
				if (challengeArea_ == null && a != null && a.IsChallenge())
				{
					challengeArea_ = a;
				}
			}
			attributeData_ = LoadTable<AttributeData>("attribute.tsv");
			creatureData_ = LoadTable<CreatureData>("creature.tsv");
			decorationData_ = LoadTable<DecorationData>("decoration.tsv");
			emblemData_ = LoadTable<EmblemData>("emblem.tsv");
			eventData_ = LoadTable<EventData>("event.tsv");
			residentTalkData_ = LoadTable<EventData>("resident_talk.tsv");
			floorData_ = LoadTable<FloorData>("floor.tsv");
			itemData_ = LoadTable<ItemData>("item.tsv");
			jobData_ = LoadTable<JobData>("job.tsv");
			lotData_ = LoadTable<LotData>("lot.tsv");
			mapEventData_ = LoadTable<MapEventData>("map_event.tsv");
			partsCategoryData_ = LoadTable<PartsCategoryData>("parts_category.tsv");
			partsData_ = LoadTable<PartsData>("parts.tsv");
			photoBonusData_ = LoadTable<PhotoBonusData>("photo_bonus.tsv");
			questData_ = LoadTable<QuestData>("quest.tsv");
			skillData_ = LoadTable<SkillData>("skill.tsv");
			specialEffectData_ = LoadTable<SpecialEffectData>("special_effect.tsv");
			stageData_ = LoadTable<StageData>("stage.tsv");
			technologyData_ = LoadTable<TechnologyData>("technology.tsv");
			townData_ = LoadTable<TownData>("town.tsv");
			trainingData_ = LoadTable<TrainingData>("training.tsv");
			wappenData_ = LoadTable<WappenData>("wappen.tsv");

			talks_ = LoadTexts("talk.txt");
			eventMsgs_ = LoadTexts("event_msg.txt");
			manualTexts_ = LoadTexts("manual.txt");
			// The Sky Journal's issues: "type<TAB>text" a line, type 0 being a new issue.
			string[] news = LoadTexts("news.txt");
			newsTypes_ = new int[news.Length];
			newsTexts_ = new string[news.Length];
			for (int i = 0; i < news.Length; i++)
			{
				int tab = news[i].IndexOf('\t');
				newsTypes_[i] = int.Parse(news[i].Substring(0, tab));
				newsTexts_[i] = news[i].Substring(tab + 1);
			}
			EventData.stringTable_ = LoadTexts("string.txt");

			// Areas grouped by their landform, in table order.
			landformAreas_ = new AreaData[AreaData.LANDFORMNAMES.Length][];
			for (int i = 0; i < landformAreas_.Length; i++)
			{
				List<AreaData> areas = new List<AreaData>();
				foreach (AreaData a in areaData_)
				{
					if (a != null && a.baseLandform_ == i)
					{
						areas.Add(a);
					}
				}
				landformAreas_[i] = areas.ToArray();
			}
			// Items by category, each in sort_ order (then id_): each goes in before the rows that sort after it.
			itemDataTable_ = new ItemData[ItemData.CATEGORYNAMES.Length][];
			for (int i = 0; i < itemDataTable_.Length; i++)
			{
				List<ItemData> items = new List<ItemData>();
				foreach (ItemData d in itemData_)
				{
					if (d != null && d.category_ == i)
					{
						int at = items.Count;
						while (at > 0 && (items[at - 1].sort_ > d.sort_ || items[at - 1].sort_ == d.sort_ && items[at - 1].id_ > d.id_))
						{
							at--;
						}
						items.Insert(at, d);
					}
				}
				itemDataTable_[i] = items.ToArray();
			}
			List<ItemData> tools = new List<ItemData>();
			foreach (ItemData d in itemData_)
			{
				if (d != null && d.IsTool())
				{
					tools.Add(d);
				}
			}
			toolCafes_ = tools.ToArray();
			advInventory_ = new ItemData[ADV_INVENTORY_SLOTS];
			List<SkillData> skills = new List<SkillData>();
			foreach (SkillData d in skillData_)
			{
				if (d != null)
				{
					int at = skills.Count;
					while (at > 0 && (skills[at - 1].sort_ > d.sort_ || skills[at - 1].sort_ == d.sort_ && skills[at - 1].id_ > d.id_))
					{
						at--;
					}
					skills.Insert(at, d);
				}
			}
			sortedSkillData_ = skills.ToArray();
			foreach (StageData stage in stageData_)
			{
				if (stage != null)
				{
					stage.fieldDropItems_ = new java.util.Vector();
					stage.visibleMapChips_ = new int[stage.mapchips_.Length][];
					for (int i = 0; i < stage.mapchips_.Length; i++)
					{
						stage.visibleMapChips_[i] = new int[stage.mapchips_[i].Length];
					}
				}
			}
			foreach (CreatureData creature in creatureData_)
			{
				if (creature != null)
				{
					creature.findDropItems_ = new bool[creature.dropItemList_.Length];
				}
			}

			creatureImages_ = new Image[creatureImageFiles_.Length];
			creatureShape_ = new object[creatureShapeFiles_.Length];
			airplaneShape_ = new object[airplaneShapeFiles_.Length];
		}

		/// <summary>The lines of a data file, without comments.</summary>
		private static List<string> ReadLines(string file)
		{
			List<string> lines = new List<string>();
			foreach (string line in Encoding.UTF8.GetString(AssetReader.GetData(file)).Split('\n'))
			{
				string l = line.TrimEnd('\r');
				if (l.Length > 0 && !l.StartsWith("#"))
				{
					lines.Add(l);
				}
			}
			return lines;
		}

		private static string[] LoadTexts(string file)
		{
			List<string> lines = ReadLines(file);
			string[] texts = new string[lines.Count];
			for (int i = 0; i < texts.Length; i++)
			{
				texts[i] = lines[i].Replace("\\n", "\n");
			}
			return texts;
		}

		/// <summary>Sets the fields named in a "field&lt;TAB&gt;value" file: static ones, or those of target.</summary>
		private static void LoadFields(object target, Type type, string file)
		{
			foreach (string line in ReadLines(file))
			{
				int tab = line.IndexOf('\t');
				FieldInfo field = type.GetField(line.Substring(0, tab));
				field.SetValue(field.IsStatic ? null : target, ParseValue(field.FieldType, line.Substring(tab + 1)));
			}
		}

		private static T[] LoadTable<T>(string file) where T : new()
		{
			List<string> lines = ReadLines(file);
			string[] header = lines[0].Split('\t');
			FieldInfo[] fields = new FieldInfo[header.Length];
			for (int i = 0; i < header.Length; i++)
			{
				fields[i] = typeof(T).GetField(header[i]);
			}
			FieldInfo idField = typeof(T).GetField("id_");
			List<T> records = new List<T>();
			int max = 0;
			for (int n = 1; n < lines.Count; n++)
			{
				string[] cells = lines[n].Split('\t');
				T record = new T();
				for (int i = 0; i < cells.Length; i++)
				{
					if (cells[i].Length > 0)
					{
						fields[i].SetValue(record, ParseValue(fields[i].FieldType, cells[i]));
					}
				}
				records.Add(record);
				max = System.Math.Max(max, idField == null ? records.Count : (int)idField.GetValue(record) + 1);
			}
			T[] table = new T[max];
			for (int n = 0; n < records.Count; n++)
			{
				table[idField == null ? n : (int)idField.GetValue(records[n])] = records[n];
			}
			return table;
		}

		private static object ParseValue(Type type, string text)
		{
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				int depth = 1;
				for (Type t = element; t.IsArray; t = t.GetElementType())
				{
					depth++;
				}
				string[] parts = text == "-" ? new string[0] : text.Split(ARRAY_SEPARATORS[ARRAY_SEPARATORS.Length - depth]);
				Array array = Array.CreateInstance(element, parts.Length);
				for (int i = 0; i < parts.Length; i++)
				{
					array.SetValue(ParseValue(element, parts[i]), i);
				}
				return array;
			}
			if (type == typeof(string))
			{
				return text == "-" ? string.Empty : text.Replace("\\n", "\n");
			}
			if (type == typeof(bool))
			{
				return text == "1" || text == "true";
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>The tables whose records carry player progress, each with its bins index in the save; -1 for none.</summary>
		public object[][] GetDataList()
		{
			return new object[][] {
				new object[] { airplaneData_, new JInteger(60) },
				new object[] { areaData_, new JInteger(61) },
				new object[] { creatureData_, new JInteger(62) },
				new object[] { decorationData_, new JInteger(63) },
				new object[] { floorData_, new JInteger(64) },
				new object[] { itemData_, new JInteger(65) },
				new object[] { jobData_, new JInteger(66) },
				new object[] { lotData_, new JInteger(67) },
				new object[] { mapEventData_, new JInteger(68) },
				new object[] { partsData_, new JInteger(69) },
				new object[] { photoBonusData_, new JInteger(70) },
				new object[] { questData_, new JInteger(71) },
				new object[] { skillData_, new JInteger(72) },
				new object[] { stageData_, new JInteger(73) },
				new object[] { technologyData_, new JInteger(74) },
				new object[] { townData_, new JInteger(75) },
				new object[] { trainingData_, new JInteger(76) },
				new object[] { residentTalkData_, new JInteger(77) },
				new object[] { attributeData_, new JInteger(-1) },
				new object[] { eventData_, new JInteger(-1) },

				new object[] { partsCategoryData_, new JInteger(-1) },
				new object[] { specialEffectData_, new JInteger(78) },
				new object[] { wappenData_, new JInteger(-1) },
			};
		}

		/// <summary>{kind (0 item, 1 parts, 2 plane), level, quality, data index} of a packed element id.</summary>
		public int[] UnpackElementsInfo(int id)
		{
			return new int[] { id / PACK_KIND, id % PACK_KIND / PACK_LEVEL, id % PACK_LEVEL / PACK_QUALITY, id % PACK_QUALITY };
		}

		public DataPack UnpackElements(int id)
		{
			return UnpackElements(id, 0, -1);
		}

		/// <summary>A new item, part or plane from a packed element id; option goes to opt_[0], an attribute other than -1 to the part.</summary>
		public DataPack UnpackElements(int id, int option, int attribute)
		{
			int[] info = UnpackElementsInfo(id);
			DataPack pack = null;
			if (info[0] == 0 && info[3] < itemData_.Length && itemData_[info[3]] != null)
			{
				Item item = new Item(itemData_[info[3]]);
				item.SetQuality(info[2]);
				pack = new DataPack(item);
			}
			else if (info[0] == 1 && info[3] < partsData_.Length && partsData_[info[3]] != null)
			{
				Parts parts = new Parts(partsData_[info[3]]);
				parts.level_ = info[1];
				parts.SetQuality(info[2]);
				if (attribute != -1)
				{
					parts.attribute_ = attribute;
				}
				pack = new DataPack(parts);
			}
			else if (info[0] == 2 && info[3] < airplaneData_.Length && airplaneData_[info[3]] != null)
			{
				Airplane plane = new Airplane(airplaneData_[info[3]]);
				plane.level_ = info[1];
				plane.quality_ = info[2];
				pack = new DataPack(plane);
			}
			if (pack != null)
			{
				pack.opt_[0] = option;
			}
			return pack;
		}

		/// <summary>Gives every owned and salvage plane its own id: a plane whose id an earlier one holds gets the next free id.</summary>
		public void PatchAirplaneIds()
		{
			List<Airplane> planes = new List<Airplane>();
			int max = 0;
			foreach (java.util.Vector list in new java.util.Vector[] { airplanes_, salvageAirplanes_ })
			{
				for (int i = 0; i < list.Size(); i++)
				{
					Airplane plane = (Airplane)list.ElementAt(i);
					planes.Add(plane);
					max = System.Math.Max(max, plane.id_);
				}
			}
			HashSet<int> used = new HashSet<int>();
			foreach (Airplane plane in planes)
			{
				if (!used.Add(plane.id_))
				{
					plane.id_ = ++max;
					used.Add(plane.id_);
				}
			}
		}

		/// <summary>Loads the shapes of the given plane and creature shape indexes from their files.</summary>
		public void LoadShapeData(int[] airplanes, int[] creatures)
		{
			if (airplanes != null)
			{
				foreach (int i in airplanes)
				{
					airplaneShape_[i] = LoadTable<Airplane.Shape>(airplaneShapeFiles_[i])[0];
				}
			}
			if (creatures != null)
			{
				foreach (int i in creatures)
				{
					creatureShape_[i] = LoadTable<Airplane.Shape>(creatureShapeFiles_[i])[0];
				}
			}
		}

		/// <summary>The image file of a creature image slot that the data give no file: the slot's number.</summary>
		public string GetDefaultCreatureImageFile(int index)
		{
			return "creature" + index + ".png";
		}

		/// <summary>Loads the resources of every owned and salvage plane.</summary>
		public void UpdateAirplaneImages()
		{
			List<Airplane> planes = new List<Airplane>();
			foreach (java.util.Vector list in new java.util.Vector[] { airplanes_, salvageAirplanes_ })
			{
				for (int i = 0; i < list.Size(); i++)
				{
					planes.Add((Airplane)list.ElementAt(i));
				}
			}
			UpdateAirplaneResource(planes.ToArray());
		}

		/// <summary>Loads the shapes the planes use that are not loaded yet.</summary>
		public void UpdateAirplaneResource(Airplane[] planes)
		{
			List<int> load = new List<int>();
			foreach (Airplane plane in planes)
			{
				int shape = plane.GetShapeIndex();
				if (airplaneShape_[shape] == null && !load.Contains(shape))
				{
					load.Add(shape);
				}
			}
			LoadShapeData(load.ToArray(), null);
		}

		/// <summary>Counts a use of every image that the sprite set draws, as ResourceManager.UseAllImages does for all.</summary>
		public void UseSebImages(Seb seb)
		{
			Image[] img = seb.GetManager().img;
			HashSet<int> used = new HashSet<int>();
			for (int f = 0; f < seb.GetMaxFrame(); f++)
			{
				foreach (int[] sprite in seb.GetSprites(f))
				{
					if (0 <= sprite[1] && sprite[1] < img.Length && img[sprite[1]] != null)
					{
						used.Add(sprite[1]);
					}
				}
			}
			IApplication.GetCurrentApp().RunOnUiThread(() =>
			{
				foreach (int i in used)
				{
					img[i].Use();
				}
			}, true);
		}
	}
}

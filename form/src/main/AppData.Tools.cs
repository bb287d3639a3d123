using data;
using game;

namespace main
{
	public partial class AppData
	{
		/// <summary>Starts a tool at the tool cafe for the given time; the cafe runs one tool at a time (save ints[TYPE_ADD_FLOOR], its start and length in lngs 22 and 23).</summary>
		public void StartUseTool(ItemData item, long time)
		{
			save_.ints[form.SubForm.TYPE_ADD_FLOOR] = item.id_;
			save_.lngs[22] = GetTimeMillis();
			save_.lngs[23] = time;
		}

		/// <summary>Uses a tool up: the items of its data_ rows {item, count} come into the stock; returns them as packs. A running tool is done.</summary>
		public java.util.Vector UseTool(ItemData item)
		{
			SubStockItem(item.id_, 1);
			if ((int)save_.ints[form.SubForm.TYPE_ADD_FLOOR] == item.id_)
			{
				save_.ints[form.SubForm.TYPE_ADD_FLOOR] = -1;
			}
			java.util.Vector packs = new java.util.Vector();
			foreach (int[] row in item.data_)
			{
				Item got = GetItem(row[0], 0);
				got.AddStock(row[1]);
				packs.AddElement(new DataPack(got));
			}
			return packs;
		}
	}
}

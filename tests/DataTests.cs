/*
 * Checks that AppData's loaded tables keep player progress through a per-record serialize and
 * deserialize, that packed element integers unpack to the right kind, level, quality and table
 * entry, and that owned airplanes get distinct ids and shapes. The constructor starts the test app
 * and points UnityEngine.Resources.root_ at DEFAULT_ROOT, so Load reads the game's own tables.
 * Dispose puts back the root captured before that change. Every test builds its own AppData
 * through Load, so no game state carries over between tests.
 */
using System;
using System.Linq;
using bririlin.unity.util;
using data;
using game;
using java.io;
using java.lang;
using main;
using Xunit;

namespace Tests
{
    public class DataTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the root that was in
        /// effect before the constructor replaces it; Dispose needs that value.
        /// </summary>
        private readonly string root_ = UnityEngine.Resources.root_;

        /// <summary>
        /// xUnit makes a new instance for every test, so this constructor and Dispose wrap each
        /// test on its own.
        /// </summary>
        public DataTests()
        {
            TestApp.Start();
            UnityEngine.Resources.root_ = UnityEngine.Resources.DEFAULT_ROOT;
        }

        public void Dispose()
        {
            UnityEngine.Resources.root_ = root_;
        }

        /// <summary>A new AppData with the tables loaded from the game's own resource folder.</summary>
        private static AppData Load()
        {
            AppData apdat = new AppData();
            apdat.LoadData();
            return apdat;
        }

        [Fact]
        public void ProgressRoundTripsThroughTheDataList()
        {
            AppData apdat = Load();
            // The edits cover several tables and value shapes (counters, flags, arrays, a nested
            // array, a null array), so each table's serializer has something to carry.
            apdat.itemData_[1].Find();
            apdat.itemData_[1].AddStock(7);
            apdat.itemData_[14].buyNum_ = 2;
            apdat.stageData_[3].clearCnt_ = 4;
            apdat.stageData_[3].acquireFirstPrize_ = true;
            apdat.townData_[1].buyItemNum_[2] = 1;
            // One decoration gets a single-element date array and the next gets null, so both the
            // filled and the null shape must survive the round trip.
            apdat.decorationData_[0].acquireDate_ = new long[] { 1234567890123L };
            apdat.decorationData_[1].acquireDate_ = null;
            apdat.creatureData_[0].findDropItems_[1] = true;
            apdat.technologyData_[0].level_ = 2;
            apdat.stageData_[3].visibleMapChips_[1][2] = 1;

            // Each table's block as OnSaveGame writes it: {record index, bytes} per record.
            object[][] list = apdat.GetDataList();
            // blocks[j][i] lines up with record i of table j; a null record gets a null entry and
            // is skipped again when reading back.
            byte[][][] blocks = new byte[list.Length][][];
            for (int j = 0; j < list.Length; j++)
            {
                BaseData[] table = (BaseData[])list[j][0];
                blocks[j] = table.Select(d =>
                {
                    if (d == null)
                        return null;
                    ByteArrayOutputStream bout = new ByteArrayOutputStream();
                    d.Serialize(bout);
                    return bout.ToByteArray();
                }).ToArray();
            }
            // The second element of each GetDataList entry is a JInteger; once the -1 entries are
            // dropped, the rest must run 60, 61, … 78 in order (19 values).
            Assert.Equal(Enumerable.Range(60, 19), list.Select(e => ((JInteger)e[1]).IntValue()).Where(i => i != -1));

            // The bytes go into a second, freshly loaded AppData, so every asserted value must
            // come from Deserialize and not from the first instance.
            AppData loaded = Load();
            object[][] list2 = loaded.GetDataList();
            for (int j = 0; j < list2.Length; j++)
            {
                BaseData[] table = (BaseData[])list2[j][0];
                for (int i = 0; i < table.Length; i++)
                {
                    if (table[i] == null)
                        continue;
                    InputStream input = new ByteArrayInputStream(blocks[j][i]);
                    table[i].Deserialize(input);
                    // Read returns -1 only at the end of the stream, so each record must read back
                    // exactly the bytes it wrote, no fewer.
                    Assert.Equal(-1, input.Read());
                }
            }
            Assert.Equal(7L, loaded.itemData_[1].GetStock());
            // state_ 1 and new_ are not set by hand above; the test expects Find to have set them
            // and the round trip to keep them.
            Assert.Equal(1, loaded.itemData_[1].state_);
            Assert.True(loaded.itemData_[1].new_);
            Assert.Equal(2, loaded.itemData_[14].buyNum_);
            Assert.Equal(4, loaded.stageData_[3].clearCnt_);
            Assert.True(loaded.stageData_[3].acquireFirstPrize_);
            // Only index 2 of the three-slot array was set, so the other slots must come back as
            // 0.
            Assert.Equal(new[] { 0, 0, 1 }, loaded.townData_[1].buyItemNum_);
            Assert.Equal(new[] { 1234567890123L }, loaded.decorationData_[0].acquireDate_);
            Assert.Equal(new[] { false, true }, loaded.creatureData_[0].findDropItems_);
            Assert.Equal(2, loaded.technologyData_[0].level_);
            Assert.Equal(1, loaded.stageData_[3].visibleMapChips_[1][2]);
            Assert.Null(loaded.decorationData_[1].acquireDate_);
        }

        [Fact]
        public void PackedElementsUnpackToTheirKindLevelAndQuality()
        {
            AppData apdat = Load();
            // With kind 1, level 2, quality 3 and 2 in the lowest part, UnpackElementsInfo must
            // return those four numbers in the order kind, level, quality, low part.
            int packed = 1 * AppData.PACK_KIND + 2 * AppData.PACK_LEVEL + 3 * AppData.PACK_QUALITY + 2;
            Assert.Equal(new[] { 1, 2, 3, 2 }, apdat.UnpackElementsInfo(packed));
            // Kind 1 resolves to PARTS. The low part 2 picks partsData_[2], level and quality come
            // from the packed value, and the extra arguments 5 and 1 show up as opt_[0] and the
            // attribute.
            DataPack parts = apdat.UnpackElements(packed, 5, 1);
            Assert.Equal(EnumPType.PARTS, parts.type_);
            Assert.Same(apdat.partsData_[2], parts.GetPartsData());
            Assert.Equal(new[] { 2, 3, 1, 5 }, new[] { parts.GetParts().level_, parts.GetParts().quality_, parts.GetParts().GetAttribute(), parts.opt_[0] });

            // Kind 0 resolves to ITEM. Quality 1 makes GetName add "+1" to the item's name.
            DataPack item = apdat.UnpackElements(1 * AppData.PACK_QUALITY + 3);
            Assert.Equal(EnumPType.ITEM, item.type_);
            Assert.Equal("飛行帽+1", item.GetItemData().GetName(item.GetItem().GetQuality()));
            // Kind 2 resolves to PLANE.
            Assert.Equal(EnumPType.PLANE, apdat.UnpackElements(2 * AppData.PACK_KIND + 1).type_);
            // The test expects no element at all for the bare value 16.
            Assert.Null(apdat.UnpackElements(16));
        }

        [Fact]
        public void OwnedPlanesGetUniqueIdsAndTheirShapes()
        {
            AppData apdat = Load();
            // All three planes start with the same id 4, so PatchAirplaneIds has to resolve the
            // clash.
            Airplane[] planes = Enumerable.Range(0, 3).Select(i => new Airplane(apdat.airplaneData_[i]) { id_ = 4 }).ToArray();
            apdat.AddAirplane(planes[0]);
            apdat.AddAirplane(planes[1]);
            apdat.salvageAirplanes_.AddElement(planes[2]);
            // The salvage list counts too: ids are handed out as 4, 5, 6 across owned planes first
            // and then salvaged ones.
            apdat.PatchAirplaneIds();
            Assert.Equal(new[] { 4, 5, 6 }, planes.Select(p => p.id_));
            apdat.UpdateAirplaneImages();
            Assert.All(planes, p => Assert.False(p.GetShape().CheckExclusiveLand()));
            // The shape table's slot 3 stays null after UpdateAirplaneImages.
            Assert.Null(apdat.airplaneShape_[3]);
        }
    }
}

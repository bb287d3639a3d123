/*
 * Runs a new game through a save and loads it into fresh AppData objects, checking that money,
 * medals, stock, the leader and the shared plane references come back. NewAppData gives every
 * AppData the same small data tables. InTempFolders points the save folder at a throwaway
 * directory and puts the static settings back afterwards, so every test starts with no save on
 * disk.
 */
using System.IO;
using data;
using game;
using main;
using Xunit;

namespace Tests
{
    public class SaveGameTests
    {
        /// <summary>A game's data with the few tables a new game and its save read.</summary>
        private static AppData NewAppData()
        {
            AppData apdat = new AppData();
            // The game's data first: a new game's residents are read and sized from them.
            apdat.LoadData();
            apdat.eventData_ = new EventData[4];
            // As many items as the new game's stock names (defsave.tsv).
            apdat.itemData_ = new ItemData[10];
            for (int i = 0; i < apdat.itemData_.Length; i++)
            {
                apdat.itemData_[i] = new ItemData { id_ = i };
            }
            // As many planes and parts as the new game's stock names (defsave.tsv).
            apdat.airplaneData_ = new AirplaneData[3];
            for (int i = 0; i < apdat.airplaneData_.Length; i++)
            {
                // Each plane and part gets a zero-filled specks_ array, 15 entries for planes and
                // 12 for parts, instead of null.
                apdat.airplaneData_[i] = new AirplaneData { id_ = i, specks_ = new int[15] };
            }
            apdat.partsData_ = new PartsData[6];
            for (int i = 0; i < apdat.partsData_.Length; i++)
            {
                apdat.partsData_[i] = new PartsData { id_ = i, specks_ = new int[12] };
            }
            apdat.floorData_ = new[] { new FloorData { id_ = 0 }, new FloorData { id_ = 1 }, new FloorData { id_ = 2 }, new FloorData { id_ = 3 } };
            // The stage and map-event tables are zero-length arrays, not null.
            apdat.stageData_ = new StageData[0];
            apdat.mapEventData_ = new MapEventData[0];
            return apdat;
        }

        /// <summary>
        /// Runs a test with persistentDataPath pointed at a new random folder under the system temp
        /// path, Resources.root_ at its default, and PLAYPOINTTEXTS replaced by two null rows. The
        /// three statics are read first and restored in finally, even when the test throws. The
        /// folder, if the test created it, is then deleted with its contents.
        /// </summary>
        private static void InTempFolders(System.Action test)
        {
            string path = UnityEngine.Application.persistentDataPath;
            string root = UnityEngine.Resources.root_;
            string[][] texts = AppData.PLAYPOINTTEXTS;
            string dir = Path.Combine(Path.GetTempPath(), "bririlin-save-" + Path.GetRandomFileName());
            try
            {
                UnityEngine.Application.persistentDataPath = dir;
                UnityEngine.Resources.root_ = UnityEngine.Resources.DEFAULT_ROOT;
                AppData.PLAYPOINTTEXTS = new string[2][];
                // TestApp.Start runs only after the temporary settings are in place.
                TestApp.Start();
                test();
            }
            finally
            {
                UnityEngine.Application.persistentDataPath = path;
                UnityEngine.Resources.root_ = root;
                AppData.PLAYPOINTTEXTS = texts;
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void NewGameSavedIsContinuedByAnotherAppData()
        {
            InTempFolders(() =>
            {
                AppData first = NewAppData();
                first.NewGame();
                // A new game has no leader until a character is put in battleTeam_[0].
                Assert.Null(first.GetLeader());
                // Passing characters_.Length as the id gives the leader an id that the load must
                // reproduce, as checked below.
                Character leader = new Character(first.characters_.Length) { type_ = 3, name_ = "ルイ", level_ = 2, state_ = 2 };
                first.AddNewCharacter(leader);
                first.battleTeam_[0] = leader;
                Airplane plane = (Airplane)first.airplanes_.ElementAt(0);
                plane.parts_[1][0] = new Parts(first.partsData_[0]) { useNum_ = 3 };
                // Money and medals are checked as totals. 3500 after adding 500 means the new game
                // starts with 3000 money. 15 after adding 5 means it starts with 10 medals, as the
                // medal test also shows.
                first.AddMoney(500);
                first.AddMedal(5, 2);
                first.AddStockItem(2, 0, 3);
                first.SaveGame(false, true);

                AppData second = NewAppData();
                Assert.True(second.LoadGame());
                Character loaded = second.GetLeader();
                Assert.Equal(("ルイ", 2, leader.id_), (loaded.name_, loaded.level_, loaded.id_));
                // Assert.Same checks that the loaded leader and plane are the very same objects in
                // every list that holds them, not equal copies.
                Assert.Same(loaded, second.battleTeam_[0]);
                Assert.Equal(3500L, (long)second.save_.lngs[1]);
                Assert.Equal(15, second.GetMedal());
                Airplane loadedPlane = (Airplane)second.airplanes_.ElementAt(0);
                Assert.Same(loadedPlane, second.sortiePlanes_[0]);
                Assert.Same(loadedPlane, second.hangar_.floors_[0][0].planes_[0]);
                Assert.Equal(3, loadedPlane.parts_[1][0].useNum_);
                // The system save keeps its own copy of the leader's name and level, and slot 0,
                // in its strs and ints entries.
                Assert.Equal(("ルイ", 2, 0), ((string)second.sysSave_.strs[7], (int)second.sysSave_.ints[14], (int)second.sysSave_.ints[AppData.SYSI_TAKE_SLOT]));
                // A continued game saves again, and a load after a load keeps the item counts:
                // the new game's 3 and 1 (defsave.tsv), and the 3 added.
                second.SaveGame(false, true);
                AppData third = NewAppData();
                Assert.True(third.LoadGame());
                Assert.Equal((3L, 1L, 3L), (third.GetStockItem(1), third.GetStockItem(9), third.items_[2].GetStock()));
            });
        }

        [Fact]
        public void NothingToContinueInAnEmptyFolder()
        {
            InTempFolders(() =>
            {
                AppData apdat = NewAppData();
                // With no save file in the fresh folder, LoadGame returns false and leaves save_
                // null.
                Assert.False(apdat.LoadGame());
                Assert.Null(apdat.save_);
            });
        }

        [Fact]
        public void MedalsNeverGoBelowZero()
        {
            InTempFolders(() =>
            {
                AppData apdat = NewAppData();
                apdat.NewGame();
                Assert.Equal(10, apdat.GetMedal());
                apdat.SubMedal(4, 1);
                Assert.Equal(6, apdat.GetMedal());
                // Taking 20 from 6 gives 0 rather than -14, so SubMedal stops at zero.
                apdat.SubMedal(20, 1);
                Assert.Equal(0, apdat.GetMedal());
            });
        }
    }
}

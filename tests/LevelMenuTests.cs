/*
 * Drives the Level menu, the swap dialog and the Terrain room templates against the static state
 * in Level and Main. Most tests open a fresh ROM copy and take a snapshot with CopyLevels, so they
 * can show that only the intended levels changed. The enemy test starts from a zeroed revision 0
 * file and expects counts that come only from the enemies it plants. The last test empties Levels
 * and clears RomLoaded to check that each listed menu item does nothing while no ROM is open.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Adv3CybenexEditor.Tests
{
    public class LevelMenuTests
    {
        [Fact]
        public void SwapButtonExchangesTheTwoLevels()
        {
            Editor.OpenStandIn();
            int[][] Before = Editor.CopyLevels();
            Form Swap = Editor.Window.SwapLevels();
            Swap.Show();
            ComboBox[] Boxes = Swap.Controls.OfType<ComboBox>().ToArray();
            Button SwapButton = Swap.Controls.OfType<Button>().Single();
            // The combo box indices are expected to map directly to level indices, 2 and 57.
            Boxes[0].SelectedIndex = 2;
            Boxes[1].SelectedIndex = 57;

            SwapButton.PerformClick();
            Assert.Equal(Before[57], Level.Levels[2]);
            Assert.Equal(Before[2], Level.Levels[57]);
            // A second click swaps the two levels back, so every level must match the snapshot
            // again.
            SwapButton.PerformClick();
            Assert.Equal(Before, Level.Levels.ToArray());
            Swap.Close();
        }

        [Fact]
        public void RoomsHaveTheirBorderAroundTheInside()
        {
            var Rooms = new[]
            {
                new { Room = Terrain.CleanLevelSmall, Last = 12, Inside = Block.Blocks.Floor },
                new { Room = Terrain.CleanLevelSmallWater, Last = 12, Inside = Block.Blocks.Water },
                new { Room = Terrain.CleanLevelSmallLava, Last = 12, Inside = Block.Blocks.Lava },
                new { Room = Terrain.CleanLevelSmallRock, Last = 12, Inside = Block.Blocks.Rock },
                new { Room = Terrain.CleanLevelSmallTree, Last = 12, Inside = Block.Blocks.Tree },
                new { Room = Terrain.CleanLevelLargeFloor, Last = 13, Inside = Block.Blocks.Floor },
                new { Room = Terrain.CleanLevelLargeWater, Last = 13, Inside = Block.Blocks.Water },
                new { Room = Terrain.CleanLevelLargeLava, Last = 13, Inside = Block.Blocks.Lava },
                new { Room = Terrain.CleanLevelLargeRock, Last = 13, Inside = Block.Blocks.Rock },
                new { Room = Terrain.CleanLevelLargeTree, Last = 13, Inside = Block.Blocks.Tree },
            };
            foreach (var r in Rooms)
            {
                int Last = r.Last;
                Assert.Equal(240, r.Room.Length);
                // The expected numbers follow from Room: 17 is BorderTopLeft, 18 is
                // HorizontalBorderTop and 19 is BorderTopRight.
                Assert.Equal(17, r.Room[0]);
                Assert.Equal(18, r.Room[Last - 1]);
                Assert.Equal(19, r.Room[Last]);
                // Index Last * 16 - 16 is x 0, y Last - 1, which is a VerticalBorder tile (27),
                // and the next assert checks the same row at x Last.
                Assert.Equal(27, r.Room[Last * 16 - 16]);
                Assert.Equal(27, r.Room[Last * 16 - 16 + Last]);
                // The bottom row holds 24 at x 0, 25 at x 1 and 26 at x Last.
                Assert.Equal(24, r.Room[Last * 16]);
                Assert.Equal(25, r.Room[Last * 16 + 1]);
                Assert.Equal(26, r.Room[Last * 16 + Last]);
                // Index 17 is x 1, y 1, the first inside tile.
                Assert.Equal((int)r.Inside, r.Room[17]);
                Assert.Equal((int)r.Inside, r.Room[(Last - 1) * 16 + Last - 1]);
                // The inside is 11x11 = 121 tiles for small rooms and 12x12 = 144 for large rooms.
                Assert.Equal((Last - 1) * (Last - 1), r.Room.Count(t => t == (int)r.Inside));
                // For example, a small room uses 13x13 = 169 tiles, which leaves 240 - 169 = 71
                // zeros.
                Assert.Equal(240 - (Last + 1) * (Last + 1), r.Room.Count(t => t == 0)); // HUD columns and row 14
            }
        }

        [Fact]
        public void ClearLevelGivesTheChosenRoomAndLeavesTheOthers()
        {
            Editor.OpenStandIn();
            // Clear Level only affects the current level, so level 12 is the one expected to
            // change.
            Level.CurrentLevel = 12;
            int[][] Before = Editor.CopyLevels();
            Editor.Menu("Level", "Clear Level", "Small", "Water");
            Assert.Equal(Terrain.CleanLevelSmallWater, Level.Levels[12]);
            Editor.Menu("Level", "Clear Level", "Large", "Tree");
            Assert.Equal(Terrain.CleanLevelLargeTree, Level.Levels[12]);
            for (int i = 0; i < 110; i++)
            {
                if (i != 12)
                    Assert.Equal(Before[i], Level.Levels[i]);
            }
        }

        [Fact]
        public void ClearAllLevelsReachesEveryLevel()
        {
            Editor.OpenStandIn();
            Editor.Menu("Level", "Clear All Levels", "Large", "Lava");
            Assert.All(Level.Levels, l => Assert.Equal(Terrain.CleanLevelLargeLava, l));
        }

        [Fact]
        public void EnemiesAreCountedByKindOverAllLevels()
        {
            Editor.Window.OpenRom(Editor.Blank(0));
            // kind k (Leeper, Rocky, ... Moby) stands k + 1 times, facing each way, in levels far apart
            for (int k = 0; k < 9; k++)
            {
                // Kind k sits on tile 16 + n of level (k * 12 + n * 7) % 110, and n % 4 picks the
                // facing. For example, k = 8 and n = 8 put 160 at tile 24 of level 42. Different n
                // give different tiles, and different k give different levels for the same n, so
                // no placement overwrites another.
                for (int n = 0; n <= k; n++)
                    Level.Levels[(k * 12 + n * 7) % 110][16 + n] = 128 + k * 4 + n % 4;
            }

            // CountEnemies leaves its totals in Level's static fields, and the test reads them
            // from there.
            Form Counter = Main.CountEnemies();
            int[] Counts = { Level.Leepers, Level.Rockys, Level.Almas, Level.Gols, Level.Dons, Level.Medusas, Level.Skulls, Level.Snakes, Level.Mobys };
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, Counts);
            Assert.Equal(45, Level.TotalEnemies);
            // The window is expected to hold one EnemyViewer per kind.
            Assert.Equal(9, Counter.Controls.OfType<EnemyViewer>().Count());
        }

        [Fact]
        public void MenusDoNothingBeforeARomIsOpen()
        {
            Main.RomLoaded = false;
            // Indexing an empty list throws, so reaching the final assert requires every item to
            // leave the levels alone.
            Level.Levels.Clear();
            Editor.Menu("File", "Save ROM");
            Editor.Menu("File", "Export All Levels");
            Editor.Menu("File", "Export Levels to Bitmaps");
            Editor.Menu("Level", "Next Level");
            Editor.Menu("Level", "Clear Level", "Small", "Floor");
            Editor.Menu("Level", "Clear All Levels", "Large", "Rock");
            // Grid is clicked twice so that its flag ends as it started for the tests that follow.
            Editor.Menu("View", "Grid");
            Editor.Menu("View", "Grid");
            Assert.Empty(Level.Levels);
        }
    }
}

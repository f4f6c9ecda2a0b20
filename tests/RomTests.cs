/*
 * Covers RomHandler's revision check, opening ROMs through the main window, saving, and the level
 * compression round trip. Test files go to temp paths through Editor.Write or Editor.Blank. Blank
 * writes a zeroed ROM-sized file that holds only A-1's pointer bytes, 0x32 and 0x9C, in one
 * revision's table. The save tests edit Level.Levels, save through the File menu, reopen the same
 * file and compare the levels with a CopyLevels snapshot.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Adv3CybenexEditor.Tests
{
    public class RomTests
    {
        [Fact]
        public void RevisionIsToldByTheTableThatPointsAtA1()
        {
            // Blank(1) leaves the revision 0 pointer bytes zero, so LoadRom fails the first check
            // and matches the second.
            Assert.True(RomHandler.LoadRom(Editor.Blank(1)));
            Assert.Equal(1, RomHandler.ROMType);
            Assert.True(RomHandler.LoadRom(Editor.Blank(0)));
            Assert.Equal(0, RomHandler.ROMType);
        }

        [Fact]
        public void FilesWithoutA1sPointerAreRefused()
        {
            byte[] LowByteOnly = new byte[0x40010];
            // Only the low byte is set here, so neither revision's pair matches and LoadRom
            // returns false.
            LowByteOnly[0x1EDC6] = 0x32;
            Assert.False(RomHandler.LoadRom(Editor.Write(LowByteOnly)));

            // one byte short of the end of the revision 0 tables
            byte[] Short = new byte[0x1EE34 + 109];
            // The pointer bytes here are valid, so only the length check rejects this file.
            Short[0x1EDC6] = 0x32;
            Short[0x1EE34] = 0x9C;
            Assert.False(RomHandler.LoadRom(Editor.Write(Short)));
        }

        [Fact]
        public void OpenRomDecodesTheLevelsAndShowsA1()
        {
            // A new LevelDisplay that has drawn no level gives the blank picture to compare
            // against.
            byte[] Empty = Editor.Picture(new LevelDisplay());
            Editor.OpenStandIn();
            Assert.True(Main.RomLoaded);
            Assert.Equal(0, Level.CurrentLevel);
            Assert.Equal(110, Level.Levels.Count);
            Assert.Equal((int)Block.Blocks.BorderTopLeft, Level.Levels[0][0]);
            Assert.Equal("ROM loaded!", Main.ProgramStatus.Text);
            Assert.NotEqual(Empty, Editor.Picture(Editor.Window.LevelDisplay));
        }

        [Fact]
        public void AFileThatIsNotTheRomChangesNothing()
        {
            string Text = Editor.Write(Encoding.ASCII.GetBytes("not a ROM"));
            Main.RomLoaded = false;
            Editor.Window.OpenRom(Text);
            Assert.False(Main.RomLoaded);
            Assert.Equal(Color.Red, Main.ProgramStatus.ForeColor);

            Editor.OpenStandIn();
            Level.CurrentLevel = 7;
            int[][] Before = Editor.CopyLevels();
            // A failed open must keep the levels and the current level from the ROM that was
            // already open.
            Editor.Window.OpenRom(Text);
            Assert.Equal(7, Level.CurrentLevel);
            Assert.Equal(Before, Level.Levels.ToArray());
        }

        [Fact]
        public void SavedLevelsComeBackWhenTheRomIsReopened()
        {
            string Rom = Editor.OpenStandIn();
            Level.Levels[3][20] = (int)Block.Blocks.Rock;
            // Index 158 is x 14, y 9, and index 159 is x 15, y 9.
            Level.Levels[3][158] = (int)Block.Power.BridgePower; // the powers sit in the HUD columns
            Level.Levels[3][159] = (int)Block.Power.Heart2;
            int[][] Edited = Editor.CopyLevels();

            Editor.Menu("File", "Save ROM");
            // StartsWith is used because the status text may go on after "ROM saved!".
            Assert.StartsWith("ROM saved!", Main.ProgramStatus.Text);
            Editor.Window.OpenRom(Rom);
            Assert.Equal(Edited, Level.Levels.ToArray());
        }

        [Fact]
        public void LevelsThatOverflowTheirBankAreNotSaved()
        {
            string Rom = Editor.OpenStandIn();
            byte[] Saved = File.ReadAllBytes(Rom);
            for (int l = 40; l < 60; l++) // 20 levels of single tiles, 229 bytes each in a bank of 4559
            {
                // (i / 16 + i % 16) % 2 gives a checkerboard of Rock and Tree over rows 0 to 13,
                // so no two neighbouring tiles are equal. The 20 levels need 20 x 229 = 4580
                // bytes, which is more than 4559.
                for (int i = 0; i < 224; i++)
                    Level.Levels[l][i] = (i / 16 + i % 16) % 2 == 0 ? (int)Block.Blocks.Rock : (int)Block.Blocks.Tree;
                for (int i = 158; i < 192; i += 16) // the powers sit in the HUD columns
                {
                    Level.Levels[l][i] = (int)Block.Power.ArrowPower;
                    Level.Levels[l][i + 1] = (int)Block.Power.BridgePower;
                }
            }
            int[][] Edited = Editor.CopyLevels();

            Editor.Menu("File", "Save ROM");
            // Level 55 is 9-1, so 9-5 is level 59, the last of the edited levels.
            Assert.Equal("ROM not saved! Level 9-5 does not fit in its bank.", Main.ProgramStatus.Text);
            Assert.Equal(Edited, Level.Levels.ToArray()); // the powers are back in the HUD columns
            // The file is byte for byte unchanged, so a failed save writes nothing.
            Assert.Equal(Saved, File.ReadAllBytes(Rom));
        }

        [Fact]
        public void RevisionOneTableIsReadAndWritten()
        {
            string Rom = Editor.Blank(1);
            Editor.Window.OpenRom(Rom);
            Level.Levels[0] = (int[])Terrain.CleanLevelSmallRock.Clone();
            Level.Levels[45] = (int[])Terrain.CleanLevelLargeWater.Clone();
            Level.Levels[100] = (int[])Terrain.CleanLevelLargeTree.Clone();
            int[][] Edited = Editor.CopyLevels();

            Editor.Menu("File", "Save ROM");
            byte[] Data = File.ReadAllBytes(Rom);
            // 0x1EEA2 - 0x1EDC6 is 220 bytes: 110 low bytes from 0x1EDC6 and 110 high bytes from
            // 0x1EE34. Saving a revision 1 ROM must leave all of them zero.
            Assert.All(Data.Skip(0x1EDC6).Take(0x1EEA2 - 0x1EDC6), b => Assert.Equal(0, b)); // the revision 0 tables
            Editor.Window.OpenRom(Rom);
            Assert.Equal(1, RomHandler.ROMType);
            Assert.Equal(Edited, Level.Levels.ToArray());
        }

        [Fact]
        public void CompressedLevelDecompressesToTheSameLevel()
        {
            Editor.Window.OpenRom(Editor.Blank(0));
            int[] Room = (int[])Terrain.CleanLevelLargeFloor.Clone(); // runs of border tiles, rows equal to the row below
            Room[3 * 16 + 5] = (int)Block.Sprites.GolLeft; // single tiles
            Room[3 * 16 + 6] = (int)Block.Blocks.Heart;
            for (int x = 2; x < 6; x++)
                Room[7 * 16 + x] = (int)Block.Blocks.Rock; // a run of four
            Room[9 * 16 + 14] = (int)Block.Power.ArrowPower;
            Room[14 * 16 + 2] = (int)Block.Power.Heart1; // the bottom row, compared with zero

            int[] Compressed = Level.CompressLevel(Room);
            // Each compressed value is written as one byte at 0x5C42, where level A-1 is stored,
            // and DecompressLevel reads it back from that address.
            for (int i = 0; i < Compressed.Length; i++)
                RomHandler.SetData(0x5C42 + i, Compressed[i]);
            Assert.Equal(Room, Level.DecompressLevel(0x5C42));
        }
    }
}

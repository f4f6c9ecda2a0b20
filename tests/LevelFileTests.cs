/*
 * Tests level export and import through the shared main window, and each test opens a fresh copy
 * of the test ROM. Exports are written relative to the working directory, so the constructor
 * creates a randomly named temp folder and makes it current. Dispose switches back to the previous
 * directory and then deletes the folder and everything in it. The tests expect 110 exported files
 * of 240 bytes each, a 240-byte file to import into any level, a file of another length to be
 * refused, and each exported bitmap to show its own level.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Adv3CybenexEditor.Tests
{
    // Exports go to the working folder: each test has a folder of its own
    public class LevelFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own random folder.
        /// </summary>
        private string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private string Previous = Environment.CurrentDirectory;

        public LevelFileTests()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
        }

        public void Dispose()
        {
            // The previous directory is restored first, so the folder is no longer the working
            // directory when it is deleted.
            Environment.CurrentDirectory = Previous;
            Directory.Delete(Folder, true);
        }

        [Fact]
        public void ExportedLevelImportsIntoAnotherLevel()
        {
            Editor.OpenStandIn();
            Editor.Menu("File", "Export All Levels");
            string[] Files = Directory.GetFiles(Path.Combine(Folder, "AdvCybenexLevels"));
            Assert.Equal(110, Files.Length);
            // 240 bytes is one byte per tile of a 16x15 level.
            Assert.All(Files, f => Assert.Equal(240, new FileInfo(f).Length));
            // The folder holds a single entry, so every exported file went into AdvCybenexLevels.
            Assert.Single(Directory.GetFileSystemEntries(Folder));

            Level.CurrentLevel = 0;
            // Afterwards level 0 equals level 55, so the file 9-1.bin must hold level 55.
            Level.ImportLevel(Editor.Window.LevelDisplay, Path.Combine("AdvCybenexLevels", "9-1.bin"));
            Assert.Equal("Level Imported!", Main.ProgramStatus.Text);
            Assert.Equal(Level.Levels[55], Level.Levels[0]);
        }

        [Fact]
        public void ALevelFileOfAnotherSizeIsRefused()
        {
            Editor.OpenStandIn();
            int[] Before = (int[])Level.Levels[0].Clone();
            Level.ImportLevel(Editor.Window.LevelDisplay, Editor.Write(new byte[100]));
            Assert.Equal("Level not Imported!", Main.ProgramStatus.Text);
            Assert.Equal(Before, Level.Levels[0]);
        }

        [Fact]
        public void EachBitmapShowsItsOwnLevel()
        {
            Editor.OpenStandIn();
            Level.CurrentLevel = 1;
            Editor.Menu("File", "Export Levels to Bitmaps");
            Assert.Equal(110, Directory.GetFiles(Folder, "*.bmp").Length);
            Assert.Equal(1, Level.CurrentLevel);

            // Render is not called here, so the export is expected to leave the display on level
            // 1.
            byte[] SecondLevel = Editor.Picture(Editor.Window.LevelDisplay);
            Level.CurrentLevel = 0;
            Editor.Window.LevelDisplay.Render();
            byte[] FirstLevel = Editor.Picture(Editor.Window.LevelDisplay);
            Assert.NotEqual(FirstLevel, SecondLevel);
            // Both sides are re-encoded as PNG, so only the pixels are compared and the file
            // format makes no difference.
            Assert.Equal(FirstLevel, Editor.Picture(new Bitmap("A-1.bmp")));
            Assert.Equal(SecondLevel, Editor.Picture(new Bitmap("A-2.bmp")));
        }
    }
}

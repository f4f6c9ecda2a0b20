using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The editor keeps its state in static fields: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Adv3CybenexEditor.Tests
{
    // The main window that all tests share, and the ROMs they open in it
    static class Editor
    {
        /// <summary>
        /// Created once and shared by every test, so each test opens its own ROM rather than
        /// relying on what an earlier test left behind.
        /// </summary>
        public static readonly Main Window = new Main();

        // A copy of the stand-in ROM, opened as File > Open ROM does
        public static string OpenStandIn()
        {
            // GetTempFileName already creates an empty file, which is why the copy must overwrite
            // it.
            string FileName = Path.GetTempFileName();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lolo3-standin.nes"), FileName, true);
            Window.OpenRom(FileName);
            return FileName;
        }

        // A file of the ROM's size, zero but for level A-1's pointer in the table of the revision
        public static string Blank(int Revision)
        {
            // Revision 0 has its low-byte table at 0x1EDC6 and its high-byte table 110 bytes
            // later, at 0x1EE34. Revision 1 uses 0x1EC6C and 0x1ECDA, also 110 bytes apart.
            byte[] Data = new byte[0x40010];
            Data[Revision == 0 ? 0x1EDC6 : 0x1EC6C] = 0x32;
            Data[Revision == 0 ? 0x1EE34 : 0x1ECDA] = 0x9C;
            return Write(Data);
        }

        public static string Write(byte[] Data)
        {
            string FileName = Path.GetTempFileName();
            File.WriteAllBytes(FileName, Data);
            return FileName;
        }

        // Clicks a menu item of the main window, e.g. Menu("Level", "Clear Level", "Small", "Water")
        public static void Menu(params string[] Texts)
        {
            ToolStripItemCollection Items = Window.MainMenuStrip.Items;
            ToolStripMenuItem Item = null;
            foreach (string Text in Texts)
            {
                // First throws when no item has the text, so a mistyped path fails the test
                // instead of clicking nothing. An empty Texts leaves Item null.
                Item = Items.OfType<ToolStripMenuItem>().First(i => i.Text == Text);
                Items = Item.DropDownItems;
            }
            Item.PerformClick();
        }

        // The controls take the mouse in their protected OnMouseClick / OnMouseMove
        public static void Mouse(Control Control, string Handler, MouseButtons Button, int x, int y)
        {
            // NonPublic finds protected handlers, including inherited ones. The event args give
            // one click and no wheel delta.
            Control.GetType().GetMethod(Handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Control, new object[] { new MouseEventArgs(Button, 1, x, y, 0) });
        }

        /// <summary>
        /// Pictures are compared as PNG bytes, so the same pixels give the same array.
        /// </summary>
        public static byte[] Picture(Image Image)
        {
            using (MemoryStream Stream = new MemoryStream())
            {
                Image.Save(Stream, ImageFormat.Png);
                return Stream.ToArray();
            }
        }

        public static byte[] Picture(Control Control)
        {
            Bitmap Shot = new Bitmap(Control.Width, Control.Height);
            Control.DrawToBitmap(Shot, new Rectangle(0, 0, Shot.Width, Shot.Height));
            return Picture(Shot);
        }

        public static int[][] CopyLevels()
        {
            // Each level array is cloned, so edits made in place afterwards don't reach the
            // snapshot.
            return Level.Levels.Select(l => (int[])l.Clone()).ToArray();
        }
    }
}

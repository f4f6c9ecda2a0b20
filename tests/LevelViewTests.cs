/*
 * Checks level navigation, the level combo box, mouse painting and the View menu toggles on the
 * shared main window. Editor.Mouse feeds the mouse events by invoking each control's protected
 * handler through reflection. Screenshots are compared as PNG bytes to tell whether a redraw
 * changed anything.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Adv3CybenexEditor.Tests
{
    public class LevelViewTests
    {
        [Fact]
        public void NextAndPreviousWrapAround()
        {
            Editor.OpenStandIn();
            Level.CurrentLevel = 109;
            // ShowLevel makes the display show level 109 before its picture is taken.
            Editor.Window.ShowLevel();
            byte[] Last = Editor.Picture(Editor.Window.LevelDisplay);
            // Next from the last level, 109, is expected to wrap to 0, and Previous from 0 to wrap
            // back to 109.
            Editor.Menu("Level", "Next Level");
            Assert.Equal(0, Level.CurrentLevel);
            Assert.NotEqual(Last, Editor.Picture(Editor.Window.LevelDisplay));
            Editor.Menu("Level", "Previous Level");
            Assert.Equal(109, Level.CurrentLevel);
            Editor.Menu("Level", "Previous Level");
            Assert.Equal(108, Level.CurrentLevel);
        }

        [Fact]
        public void LevelBoxGoesToEveryLevelSetAndLevel()
        {
            Editor.OpenStandIn();
            // The first five items jump to the first level of each level set, and the other 110
            // items are the levels themselves. For example, item 5 is level 0 and item 114 is
            // level 109.
            int[] LevelSets = { 0, 5, 10, 55, 85 };
            ComboBox Box = Editor.Window.LevelBox;
            // The index is reset to -1 first, so that selecting item 0 counts as a change.
            Box.SelectedIndex = -1;
            for (int i = 0; i < Box.Items.Count; i++)
            {
                Box.SelectedIndex = i;
                Assert.Equal(i < 5 ? LevelSets[i] : i - 5, Level.CurrentLevel);
            }
            Assert.Equal(115, Box.Items.Count);
        }

        [Fact]
        public void MousePaintsTheSelectedBlockAndPicksItBack()
        {
            Editor.OpenStandIn();
            LevelDisplay View = Editor.Window.LevelDisplay;
            // Palette cells are 32 px, so x 2 * 32 + 5 falls inside the third cell of the top row,
            // and the + 5 keeps the point inside that cell.
            Editor.Mouse(Main.BlockBox, "OnMouseClick", MouseButtons.Left, 2 * 32 + 5, 5); // the palette's Lava
            Assert.Equal((int)Block.Blocks.Lava, Main.BlockBox.SelectedItem);

            Editor.Mouse(View, "OnMouseClick", MouseButtons.Left, 3 * 32 + 5, 4 * 32 + 5);
            // Moving with the left button held is expected to paint as well, here at tile (5, 6),
            // index 6 * 16 + 5.
            Editor.Mouse(View, "OnMouseMove", MouseButtons.Left, 5 * 32 + 5, 6 * 32 + 5);
            Assert.Equal((int)Block.Blocks.Lava, Level.Levels[0][4 * 16 + 3]);
            Assert.Equal((int)Block.Blocks.Lava, Level.Levels[0][6 * 16 + 5]);
            Assert.Equal("X:5, Y:6", Main.PointerCoordinates.Text);

            int Before = Level.Levels[0][7 * 16 + 7];
            // A move with no button held must leave the tile under the pointer unchanged.
            Editor.Mouse(View, "OnMouseMove", MouseButtons.None, 7 * 32 + 5, 7 * 32 + 5);
            Assert.Equal(Before, Level.Levels[0][7 * 16 + 7]);

            // A right click picks the block under the pointer, which is the top-left border at
            // tile (0, 0) of level A-1.
            Editor.Mouse(View, "OnMouseClick", MouseButtons.Right, 5, 5);
            Assert.Equal((int)Block.Blocks.BorderTopLeft, Main.BlockBox.SelectedItem);
        }

        [Fact]
        public void ViewItemsSetTheirFlagsAndRedraw()
        {
            Editor.OpenStandIn();
            Func<bool>[] Flags =
            {
                () => Main.EnableSpritesStatus, () => Main.EnableTransparencyStatus, () => Main.EnableAttributeStatus,
                () => Main.EnableBlockStatus, () => Main.EnableGridStatus,
                () => Main.EnableBlockSpritesStatus, () => Main.EnableBlockAttributeStatus, () => Main.EnableBlockDataStatus
            };
            // Items[2] is the View menu. Its first five items redraw LevelDisplay and the next
            // three redraw BlockBox, in the same order as Flags, and each item is clicked twice so
            // its flag ends off.
            ToolStripMenuItem[] Items = ((ToolStripMenuItem)Editor.Window.MainMenuStrip.Items[2]).DropDownItems.OfType<ToolStripMenuItem>().ToArray();
            for (int i = 0; i < Flags.Length; i++)
            {
                Control Shows = i < 5 ? (Control)Editor.Window.LevelDisplay : Main.BlockBox;
                byte[] Before = Editor.Picture(Shows);
                Items[i].PerformClick();
                Assert.True(Flags[i](), Items[i].Text);
                Assert.NotEqual(Before, Editor.Picture(Shows));
                Items[i].PerformClick();
                Assert.False(Flags[i](), Items[i].Text);
            }
        }
    }
}

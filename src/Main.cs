/*
 * Builds the editor's main window and wires its menus, level picker and status bar to the static
 * Level and RomHandler routines. Opening a ROM loads the levels and sets RomLoaded, which saving,
 * bitmap export, clearing and enemy counting check before they run. View menu toggles write public
 * static flags and then call ShowLevel, which redraws the level view and the block selection.
 * Level selection, swapping and clearing also end with ShowLevel. The status label is static, so
 * SetStatus can be called from other classes once a Main has been created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Adv3CybenexEditor
{
    public class Main : Form
    {
        // ROM Status
        public static bool RomLoaded = false;

        // Level View Options
        public static bool EnableSpritesStatus = false;
        /// <summary>
        /// These view flags start false, matching the unchecked View menu items that set them.
        /// Being public and static, they can be read by code that has no Main reference.
        /// </summary>
        public static bool EnableTransparencyStatus = false;
        public static bool EnableAttributeStatus = false;
        public static bool EnableBlockStatus = false;
        public static bool EnableGridStatus = false;

        // Block Selection Options
        public static bool EnableBlockSpritesStatus = false;
        public static bool EnableBlockAttributeStatus = false;
        public static bool EnableBlockDataStatus = false;

        // Block Selection and the selected block
        public static BlockSelection BlockBox;
        /// <summary>
        /// Shows the block chosen in BlockBox. It is the same control type that CountEnemies uses
        /// for its enemy icons.
        /// </summary>
        public static EnemyViewer BlockImage;

        // Status Bar
        public static ToolStripStatusLabel ProgramStatus;
        public static ToolStripStatusLabel PointerCoordinates;
        private ToolStripProgressBar Progress;

        // Level View and Level Select
        public LevelDisplay LevelDisplay;
        /// <summary>
        /// Its first five entries are level set names and the rest are level ids. Because of that,
        /// a selection is resolved from the item's text through Level.GetLevelNumber rather than
        /// from its index.
        /// </summary>
        public ComboBox LevelBox;

        public Main()
        {
            this.Text = "Adventures of Lolo 3 - Cybenex Editor";
            // The fixed border and the disabled maximize box keep the client area at 920x560, the
            // size the absolute control positions below are laid out for.
            this.ClientSize = new Size(920, 560);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;

            // Level View
            AddCaption("Level", 8, 30);
            LevelDisplay = new LevelDisplay();
            LevelDisplay.Location = new Point(8, 48);
            Controls.Add(LevelDisplay);

            // Block Selection
            AddCaption("Blocks", 528, 30);
            // The timer ticks every 50 ms from construction on, even before any ROM is open, and
            // BlockSelection receives it already running.
            System.Windows.Forms.Timer Time = new System.Windows.Forms.Timer();
            Time.Interval = 50;
            Time.Start();
            BlockBox = new BlockSelection(Time);
            BlockBox.Location = new Point(528, 48);
            Controls.Add(BlockBox);

            // Selected Block
            AddCaption("Selected Block", 528, 410);
            BlockImage = new EnemyViewer();
            BlockImage.Location = new Point(528, 428);
            Controls.Add(BlockImage);

            // Level Select
            AddCaption("Level Select", 680, 410);
            LevelBox = NewLevelBox(680, 428, "A-1 (Tutorial 1)", "B-1 (Tutorial 2)", "1-1 (Overworld)", "9-1 (Underwater)", "14-1 (Underworld)");
            LevelBox.SelectedIndexChanged += delegate
            {
                // Runs on every selection change, and the view is redrawn right after CurrentLevel
                // changes.
                Level.CurrentLevel = Level.GetLevelNumber((string)LevelBox.SelectedItem);
                ShowLevel();
            };
            Controls.Add(LevelBox);

            // Status Bar
            StatusStrip Status = new StatusStrip();
            ProgramStatus = new ToolStripStatusLabel("Open a ROM to start.");
            // Spring lets this label take all the width the coordinates and progress bar leave
            // free.
            ProgramStatus.Spring = true;
            ProgramStatus.TextAlign = ContentAlignment.MiddleLeft;
            PointerCoordinates = new ToolStripStatusLabel("X:0, Y:0");
            Progress = new ToolStripProgressBar();
            // A maximum of 110 matches the 110 level ids listed by NewLevelBox. The bar is handed
            // to Level.ExportAllLevels.
            Progress.Maximum = 110;
            Status.Items.AddRange(new ToolStripItem[] { ProgramStatus, PointerCoordinates, Progress });
            Controls.Add(Status);

            // Menus
            MenuStrip Menu = new MenuStrip();

            ToolStripMenuItem FileMenu = new ToolStripMenuItem("File");
            FileMenu.DropDownItems.Add("Open ROM...", null, delegate
            {
                // AskFile returns null when the dialog is cancelled, which leaves the current ROM
                // untouched.
                string FileName = AskFile("NES ROM (*.nes)|*.nes|All files (*.*)|*.*");
                if (FileName != null)
                    OpenRom(FileName);
            });
            FileMenu.DropDownItems.Add("Save ROM", null, delegate
            {
                if (RomLoaded)
                {
                    // Levels are saved first because RomHandler.SaveRom only writes the in-memory
                    // ROM bytes back to the file they were loaded from.
                    Level.SaveLevels();
                    RomHandler.SaveRom();
                }
            });
            FileMenu.DropDownItems.Add(new ToolStripSeparator());
            FileMenu.DropDownItems.Add("Import Level...", null, delegate
            {
                string FileName = AskFile("Level (*.bin)|*.bin");
                if (FileName != null)
                    Level.ImportLevel(LevelDisplay, FileName);
            });
            FileMenu.DropDownItems.Add("Export All Levels", null, delegate { Level.ExportAllLevels(Progress.ProgressBar); });
            FileMenu.DropDownItems.Add("Export Levels to Bitmaps", null, delegate
            {
                if (RomLoaded)
                    Level.ExportLevelToBitmap(LevelDisplay, new Bitmap(LevelDisplay.Width, LevelDisplay.Height));
            });
            FileMenu.DropDownItems.Add(new ToolStripSeparator());
            FileMenu.DropDownItems.Add("Exit", null, delegate { Close(); });

            ToolStripMenuItem LevelMenu = new ToolStripMenuItem("Level");
            LevelMenu.DropDownItems.Add("Previous Level", null, delegate { Level.PreviousLevel(); ShowLevel(); });
            LevelMenu.DropDownItems.Add("Next Level", null, delegate { Level.NextLevel(); ShowLevel(); });
            LevelMenu.DropDownItems.Add(new ToolStripSeparator());
            // A new dialog is built on each use and shown modally over this window.
            LevelMenu.DropDownItems.Add("Swap Levels...", null, delegate { SwapLevels().ShowDialog(this); });
            AddClearMenu(LevelMenu, "Clear Level", false);
            AddClearMenu(LevelMenu, "Clear All Levels", true);
            LevelMenu.DropDownItems.Add(new ToolStripSeparator());
            LevelMenu.DropDownItems.Add("Count Enemies...", null, delegate
            {
                if (RomLoaded)
                    CountEnemies().ShowDialog(this);
            });

            ToolStripMenuItem ViewMenu = new ToolStripMenuItem("View");
            // Each toggle stores its state in one static flag and then redraws. The two Block
            // Values items are separate: the second one drives the block selection flag.
            AddViewItem(ViewMenu, "Sprites", delegate (bool On) { EnableSpritesStatus = On; });
            AddViewItem(ViewMenu, "Transparency", delegate (bool On) { EnableTransparencyStatus = On; });
            AddViewItem(ViewMenu, "Attributes", delegate (bool On) { EnableAttributeStatus = On; });
            AddViewItem(ViewMenu, "Block Values", delegate (bool On) { EnableBlockStatus = On; });
            AddViewItem(ViewMenu, "Grid", delegate (bool On) { EnableGridStatus = On; });
            ViewMenu.DropDownItems.Add(new ToolStripSeparator());
            AddViewItem(ViewMenu, "Block Sprites", delegate (bool On) { EnableBlockSpritesStatus = On; });
            AddViewItem(ViewMenu, "Block Attributes", delegate (bool On) { EnableBlockAttributeStatus = On; });
            AddViewItem(ViewMenu, "Block Values", delegate (bool On) { EnableBlockDataStatus = On; });

            Menu.Items.AddRange(new ToolStripItem[] { FileMenu, LevelMenu, ViewMenu });
            Controls.Add(Menu);
            // Registering the strip as MainMenuStrip makes it the form's main menu for keyboard
            // access.
            MainMenuStrip = Menu;
        }

        /// <summary>
        /// ProgramStatus is assigned only in the Main constructor, so this needs a Main to have
        /// been built first.
        /// </summary>
        public static void SetStatus(Color Fore, string Text)
        {
            ProgramStatus.ForeColor = Fore;
            ProgramStatus.Text = Text;
        }

        public void OpenRom(string FileName)
        {
            // LoadRom rejects files that are too short for the pointer tables or that lack the
            // expected bytes for either ROM revision. On failure, the previously loaded data and
            // RomLoaded stay as they were.
            if (RomHandler.LoadRom(FileName))
            {
                // Order matters here. The level index is reset and the levels loaded before
                // RomLoaded unlocks the guarded menu actions, and blocks are stored before the
                // selected block image and the level are drawn.
                Level.CurrentLevel = 0;
                Level.LoadLevels();
                RomLoaded = true;
                BlockBox.StoreBlocks();
                BlockImage.SetBlockImage(BlockBox.SelectedItem);
                ShowLevel();
                SetStatus(Color.Green, "ROM loaded!");
            }
            else
            {
                SetStatus(Color.Red, "This is not an Adventures of Lolo 3 ROM!");
            }
        }

        // Redraws the level view and the block selection for the current level
        public void ShowLevel()
        {
            LevelDisplay.Render();
            LevelDisplay.DrawTrans();
            BlockBox.Render();
        }

        public Form SwapLevels()
        {
            Form Swap = NewDialog("Swap Levels", 536, 312);
            // These boxes get no level set entries, so each index is the level number used
            // directly by StoreLevel, Render and Level.SwapLevels.
            ComboBox First = NewLevelBox(8, 8), Second = NewLevelBox(272, 8);
            LevelSwap FirstView = new LevelSwap(), SecondView = new LevelSwap();
            FirstView.Location = new Point(8, 36);
            SecondView.Location = new Point(272, 36);
            // The indices are set before the handlers are attached, so Preview does not run during
            // setup. The explicit call below draws both views once, showing two different levels,
            // 0 and 1.
            First.SelectedIndex = 0;
            Second.SelectedIndex = 1;
            EventHandler Preview = delegate
            {
                FirstView.StoreLevel(First.SelectedIndex);
                FirstView.Render(First.SelectedIndex);
                SecondView.StoreLevel(Second.SelectedIndex);
                SecondView.Render(Second.SelectedIndex);
            };
            Preview(null, null);
            First.SelectedIndexChanged += Preview;
            Second.SelectedIndexChanged += Preview;

            Button SwapButton = new Button();
            SwapButton.Text = "Swap";
            SwapButton.Location = new Point(230, 282);
            SwapButton.Click += delegate
            {
                // After the swap, both previews and the main view are redrawn, since either
                // swapped level may be the one on screen.
                Level.SwapLevels(First.SelectedIndex, Second.SelectedIndex);
                Preview(null, null);
                ShowLevel();
            };

            Swap.Controls.AddRange(new Control[] { First, Second, FirstView, SecondView, SwapButton });
            return Swap;
        }

        public static Form CountEnemies()
        {
            // Level.CountEnemies fills the static counters read next. The two arrays are parallel,
            // with one count per enemy sprite in the same order.
            Level.CountEnemies();
            int[] Counts = { Level.Leepers, Level.Rockys, Level.Almas, Level.Gols, Level.Dons, Level.Medusas, Level.Skulls, Level.Snakes, Level.Mobys };
            Block.Sprites[] Enemies = { Block.Sprites.LeeperUp, Block.Sprites.RockyUp, Block.Sprites.AlmaUp, Block.Sprites.GolUp, Block.Sprites.DonUp,
                                        Block.Sprites.MedusaUp, Block.Sprites.SkullUp, Block.Sprites.SnakeUp, Block.Sprites.MobyUp };

            Form Counter = NewDialog("Enemies", 232, 152);
            for (int i = 0; i < Enemies.Length; i++)
            {
                EnemyViewer Enemy = new EnemyViewer();
                // Icons sit in three columns 74 px apart, with rows 40 px apart. For example, i =
                // 4 gives column 1, row 1, at (82, 48), and i = 8 lands at (156, 88).
                Enemy.Location = new Point(8 + (i % 3) * 74, 8 + (i / 3) * 40);
                Enemy.SetBlockImage((int)Enemies[i]);
                Enemy.DrawStringGFX(Counts[i].ToString());
                Counter.Controls.Add(Enemy);
            }

            // At y = 128 the total sits one 40 px step below the third row, which is at y = 88.
            TextDisplay Total = new TextDisplay("Total: " + Level.TotalEnemies);
            Total.Location = new Point(8, 128);
            Total.DrawStringGFX(Color.Black, Color.White);
            Counter.Controls.Add(Total);
            return Counter;
        }

        private void AddCaption(string Text, int x, int y)
        {
            TextDisplay Caption = new TextDisplay(Text);
            Caption.Location = new Point(x, y);
            Caption.DrawStringGFX(Color.Black, Color.White);
            Controls.Add(Caption);
        }

        // Level > Clear Level / Clear All Levels > Small / Large > Floor, Water, Lava, Rock, Tree
        private void AddClearMenu(ToolStripMenuItem Menu, string Text, bool AllLevels)
        {
            ToolStripMenuItem Clear = new ToolStripMenuItem(Text);
            // Builds two size submenus with five terrain items each, giving ten actions per clear
            // menu.
            foreach (string Size in new string[] { "Small", "Large" })
            {
                ToolStripMenuItem SizeMenu = new ToolStripMenuItem(Size);
                foreach (string Type in new string[] { "Floor", "Water", "Lava", "Rock", "Tree" })
                {
                    // Each handler keeps its own Size and Type, because C# gives every foreach
                    // iteration a fresh variable. The size is passed as a Small flag and the
                    // terrain type by name.
                    SizeMenu.DropDownItems.Add(Type, null, delegate
                    {
                        if (!RomLoaded)
                            return;
                        if (AllLevels)
                            Level.ClearAllLevels(Size == "Small", Type);
                        else
                            Level.ClearLevel(Size == "Small", Type);
                        ShowLevel();
                    });
                }
                Clear.DropDownItems.Add(SizeMenu);
            }
            Menu.DropDownItems.Add(Clear);
        }

        private void AddViewItem(ToolStripMenuItem Menu, string Text, Action<bool> SetFlag)
        {
            ToolStripMenuItem Item = new ToolStripMenuItem(Text);
            // CheckOnClick flips Checked on each click, which fires CheckedChanged, so the flag
            // follows the check mark.
            Item.CheckOnClick = true;
            Item.CheckedChanged += delegate
            {
                SetFlag(Item.Checked);
                ShowLevel();
            };
            Menu.DropDownItems.Add(Item);
        }

        private static string AskFile(string Filter)
        {
            OpenFileDialog Open = new OpenFileDialog();
            Open.Filter = Filter;
            // Returns the chosen path, or null when the user cancels.
            return Open.ShowDialog() == DialogResult.OK ? Open.FileName : null;
        }

        // A level box with the given level sets, then the 110 level ids
        private static ComboBox NewLevelBox(int x, int y, params object[] LevelSets)
        {
            ComboBox Box = new ComboBox();
            // The given set names come first, so with five sets index 5 is the first level id.
            // Without sets, index i is level i.
            Box.Items.AddRange(LevelSets);
            Box.DropDownStyle = ComboBoxStyle.DropDownList;
            Box.Location = new Point(x, y);
            Box.Width = 160;
            for (int i = 0; i < 110; i++)
                Box.Items.Add(Level.GetLevelID(i));
            return Box;
        }

        private static Form NewDialog(string Text, int Width, int Height)
        {
            Form Dialog = new Form();
            Dialog.Text = Text;
            Dialog.ClientSize = new Size(Width, Height);
            Dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            Dialog.MaximizeBox = false;
            Dialog.MinimizeBox = false;
            // CenterParent takes effect because both callers pass this window as owner to
            // ShowDialog.
            Dialog.StartPosition = FormStartPosition.CenterParent;
            return Dialog;
        }
    }
}

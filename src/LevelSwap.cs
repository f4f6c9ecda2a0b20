/*
 * Renders a 16×15 grid of level blocks as 16×16 tiles into an off-screen bitmap that OnPaint
 * copies to the control. StoreLevel copies a level's values from Level.Levels into LevelArray.
 * Render then picks one of three tileset sheets by level number, scales it and draws every cell.
 * Both steps do nothing unless Main.RomLoaded is set, so Render shows whatever LevelArray last
 * held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Adv3CybenexEditor
{
    public class LevelSwap : PictureBox
    {
        /// <summary>
        /// Img is the scaled copy of the current sheet that DrawTile reads from, and FirstLayer is
        /// the buffer shown by OnPaint.
        /// </summary>
        private Bitmap FirstLayer, Tileset, Img;
        private Graphics FirstDraw;
        /// <summary>
        /// Indexed [x, y], with x across the 16 columns and y down the 15 rows.
        /// </summary>
        private int[,] LevelArray;
        int TileWidth = 16, TileHeight = 16;
        int LevelWidth = 16, LevelHeight = 15;
        /// <summary>
        /// TilesPerColumn and TilesPerRow size the scaled sheet at 20 × 8 cells (320 × 128 pixels),
        /// and TilesetTilesPerColumn is the cells-per-row count used to locate a tile in it.
        /// </summary>
        int TilesPerColumn = 20;

        int TilesPerRow = 8;

        int TilesetTilesPerColumn = 20;

        public LevelSwap()
        {
            this.Height = LevelHeight * TileHeight;
            this.Width = LevelWidth * TileWidth;
            this.BackColor = Color.Black;

            LevelArray = new int[LevelWidth, LevelHeight];

            Tileset = new Bitmap(Properties.Resources.CybenexTileset);

            // Scaling the whole sheet to 16-pixel cells lets DrawTile address source cells at the
            // same size it draws them.
            Img = ResizeBitmap(Tileset, TileWidth * TilesPerColumn, TileHeight * TilesPerRow);

            FirstLayer = new Bitmap(this.Width, this.Height);
            FirstDraw = Graphics.FromImage(FirstLayer);
        }

        public Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            Bitmap result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(result))
            {
                // The whole bitmap is stretched to the new size, so its proportions change if the
                // aspect ratio differs.
                g.DrawImage(b, 0, 0, nWidth, nHeight);

            }
            return result;
        }

        /// <summary>
        /// The Tileset parameter hides the field of the same name, and Render passes the scaled Img
        /// here.
        /// </summary>
        private void DrawTile(int x, int y, int Tile, int TileData, Bitmap Tileset)
        {
            // Grid position becomes pixel position, so cell (3, 2) is drawn at (48, 32).
            x *= TileWidth;
            y *= TileHeight;

            // For example, tile 45 reads column 5, row 2, which is pixels (80, 32) of the scaled
            // sheet.
            Rectangle cur = new Rectangle((Tile % TilesetTilesPerColumn) * TileWidth, (Tile / TilesetTilesPerColumn) * TileHeight, TileWidth, TileHeight);
            Rectangle ground = new Rectangle((Block.GetBlock(64) % TilesetTilesPerColumn) * TileWidth, (Block.GetBlock(64) / TilesetTilesPerColumn) * TileHeight, TileWidth, TileHeight);
            Rectangle dest = new Rectangle(x, y, TileWidth, TileHeight);

            // The listed types get the cell from Block.GetBlock(64) painted underneath before the
            // tile itself. SNAKELEFT, SNAKEDOWN and every other value draw only the tile.
            switch ((Block.Type)TileData)
            {
                case Block.Type.EMERALD:
                case Block.Type.EMERALDSLEEP:
                case Block.Type.EMERALD3:
                case Block.Type.EMERALDCOMING:
                case Block.Type.EMERALD4:
                case Block.Type.EMERALD5:
                case Block.Type.EMERALD2:
                case Block.Type.EGG:
                case Block.Type.EGGOPENED:
                case Block.Type.HALEM:
                case Block.Type.GREENSNAKEALERT:
                case Block.Type.GREENSNAKE:
                case Block.Type.GREENSNAKE2:
                case Block.Type.GREENSNAKE2SLEEP:
                case Block.Type.BLACKSNAKEALERT:
                case Block.Type.BLACKSNAKESLEEP:
                case Block.Type.BLACKSNAKEASLEEP:
                case Block.Type.BLACKSNAKESWAKE:
                case Block.Type.BLACKSNAKEAWAKE:
                case Block.Type.SNAKEY2:
                case Block.Type.SNAKEY2DOWN:
                case Block.Type.SNAKEY2UP:
                case Block.Type.GOLEM:
                case Block.Type.GOLEMASLEEP:
                case Block.Type.GOLEMSLEEP:
                case Block.Type.GOLEMAWAKE:
                case Block.Type.GOLEMWAKE:
                case Block.Type.LOLODAZED:
                case Block.Type.LOLOANGRY:
                case Block.Type.LOLOSLEEPING:
                case Block.Type.MEDU:
                case Block.Type.MEDUASLEEP:
                case Block.Type.MEDUAWAKE:
                case Block.Type.MEDUSWAKE:
                case Block.Type.MEDUSLEEP:
                case Block.Type.MEDUAEYEOPEN:
                case Block.Type.MEDUAEYECLOSED:
                case Block.Type.MEDUAEYECLOSED2:
                case Block.Type.MEDUEYEOPEN:
                case Block.Type.MEDUEYECLOSED:
                case Block.Type.MEDUEYECLOSED2:
                case Block.Type.GOLDCHEST:
                case Block.Type.GOLDCHEST2:
                case Block.Type.GOLDCHEST3:
                case Block.Type.GOLDCHEST4:
                case Block.Type.GOLDCHEST5:
                case Block.Type.REDCHEST:
                    FirstDraw.DrawImage(Tileset, dest, ground, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, dest, cur, GraphicsUnit.Pixel);
                    break;
                case Block.Type.SNAKELEFT:
                case Block.Type.SNAKEDOWN:
                    FirstDraw.DrawImage(Tileset, dest, cur, GraphicsUnit.Pixel);
                    break;
                default:
                    FirstDraw.DrawImage(Tileset, dest, cur, GraphicsUnit.Pixel);
                    break;
            }
        }

        public void StoreLevel(int Lvl)
        {
            if (Main.RomLoaded)
            {
                int l = 0;

                // Level data is row-major with l = y * 16 + x, so cell (3, 2) takes entry 35, and
                // a level needs at least 240 entries.
                for (int y = 0; y < LevelHeight; y++)
                {
                    for (int x = 0; x < LevelWidth; x++, l++)
                        LevelArray[x, y] = Level.Levels[Lvl][l];
                }
            }
        }

        public void Render(int Lvl)
        {
            if (Main.RomLoaded)
            {
                // Levels below 55 use the first sheet, 55 to 84 the second, and 85 or above the
                // third; for example, level 60 picks CybenexTileset2.
                if (Lvl < 55)
                {
                    Tileset = Properties.Resources.CybenexTileset;
                }
                else if (Lvl >= 55 && Lvl < 85)
                {
                    Tileset = Properties.Resources.CybenexTileset2;
                }
                else
                {
                    Tileset = Properties.Resources.CybenexTileset3;
                }

                Img = ResizeBitmap(Tileset, TileWidth * TilesPerColumn, TileHeight * TilesPerRow);

                // Clearing first keeps nothing of the previously rendered level.
                FirstDraw.Clear(Color.Black);

                for (int x = 0; x < LevelWidth; x++)
                {
                    for (int y = 0; y < LevelHeight; y++)
                        DrawTile(x, y, Block.GetBlock(LevelArray[x, y]), LevelArray[x, y], Img);
                }
                // Refresh triggers OnPaint, so the new buffer is shown at once.
                this.Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(FirstLayer, 0, 0);
        }
    }
}

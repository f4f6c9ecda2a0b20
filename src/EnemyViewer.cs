/*
 * Shows one block as a 32×32 tile preview with optional outlined text beside it. SetBlockImage
 * clears an off-screen bitmap, maps the value to a tileset cell through Block.GetBlock, draws that
 * cell and repaints; OnPaint only copies the bitmap to the screen. DrawStringGFX writes into the
 * same bitmap without clearing or repainting, so text must follow SetBlockImage and appears on the
 * next repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Adv3CybenexEditor
{
    public class EnemyViewer : PictureBox
    {
        private Bitmap FirstLayer, Tileset;
        private Graphics FirstDraw;
        int TileWidth = 32, TileHeight = 32;
        int TilesPerColumn = 20;
        Color Fore = Color.White, Back = Color.FromArgb(64, 64, 64);

        public EnemyViewer()
        {
            this.Width = 64;
            this.Height = 32;
            
            Tileset = new Bitmap(Properties.Resources.CybenexTileset);
            FirstLayer = new Bitmap(this.Width, TileHeight);
            FirstDraw = Graphics.FromImage(FirstLayer);
            FirstDraw.Clear(Color.Black);
        }

        private void DrawTile(int Tile, int TileData)
        {
            // The tile index is read left to right, then top to bottom, with TilesPerColumn cells
            // per row. For example, tile 45 gives column 45 % 20 = 5 and row 45 / 20 = 2, so the
            // source rectangle starts at (160, 64).
            Rectangle cur = new Rectangle((Tile % TilesPerColumn) * TileWidth, (Tile / TilesPerColumn) * TileHeight, TileWidth, TileHeight);
            Rectangle ground = new Rectangle((Block.GetBlock(64) % TilesPerColumn) * TileWidth, (Block.GetBlock(64) / TilesPerColumn) * TileHeight, TileWidth, TileHeight);
            Rectangle dest = new Rectangle(0, 0, TileWidth, TileHeight);

            FirstDraw.DrawImage(Tileset, dest, cur, GraphicsUnit.Pixel);

            // For these types the cell from Block.GetBlock(64) is painted over the first draw, and
            // the tile is drawn again on top of it; other types keep only the first draw.
            switch ((Block.Type)TileData)
            {
                case Block.Type.LOLODAZED:
                case Block.Type.LOLOANGRY:
                case Block.Type.LOLOSLEEPING:
                case Block.Type.GOLDCHEST:
                case Block.Type.GOLDCHEST2:
                case Block.Type.GOLDCHEST3:
                case Block.Type.GOLDCHEST4:
                case Block.Type.GOLDCHEST5:
                case Block.Type.REDCHEST:
                    FirstDraw.DrawImage(Tileset, dest, ground, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, dest, cur, GraphicsUnit.Pixel);
                    break;
                default:
                    FirstDraw.DrawImage(Tileset, dest, cur, GraphicsUnit.Pixel);
                    break;
            }
        }

        public void DrawStringGFX(string Text)
        {
            // Text starts at x = 32, in the right half of the 64-pixel-wide buffer, beside the
            // tile drawn at x = 0.
            int x = 32, y = 19;

            // Eight Back-coloured copies, each shifted one pixel toward a neighbouring position,
            // form an outline, and the final Fore-coloured copy is drawn on top of them.
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x + 0, y - 1);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x + 1, y - 1);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x + 1, y + 0);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x + 1, y + 1);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x + 0, y + 1);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x - 1, y + 1);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x - 1, y + 0);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Back), x - 1, y - 1);
            FirstDraw.DrawString(Text, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Fore), x + 0, y + 0);
        }

        public void SetBlockImage(int value)
        {

            // Clearing removes the previous tile and any text, since the tile covers only the left
            // 32 pixels.
            FirstDraw.Clear(System.Drawing.Color.Black);

            DrawTile(Block.GetBlock(value), value);

            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(FirstLayer, 0, 0);
        }
    }
}

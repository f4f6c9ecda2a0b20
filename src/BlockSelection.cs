/*
 * Shows a fixed palette of 132 block values as a 12 by 11 grid of 32-pixel tiles and lets a left
 * click pick one. StoreBlocks fills WindowArray from a hard-coded list, and Render then draws
 * every cell onto an opaque first layer, using a tileset chosen by the current level. OnPaint
 * stacks a second, transparent layer holding the selection cursor on top of it. A click records
 * the cell, sets SelectedItem, updates Main.BlockImage and draws the cursor, and the supplied
 * timer then shifts the cursor's dashes on each tick. StoreBlocks has to run before Render, or
 * every cell holds zero.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Adv3CybenexEditor
{
    public class BlockSelection : PictureBox
    { 
        /// <summary>
        /// Opaque layer with the tiles, labels and overlays, all written through FirstDraw; OnPaint
        /// draws it first.
        /// </summary>
        private Bitmap FirstLayer;
        /// <summary>
        /// Cursor layer, written through SecondDraw; it is cleared to transparent before each
        /// cursor draw and painted over FirstLayer.
        /// </summary>
        private Bitmap SecondLayer;
        /// <summary>
        /// The current tileset stretched to 20 by 8 tiles of 32 pixels (640 by 256); DrawTile
        /// copies its source rectangles from this bitmap.
        /// </summary>
        private Bitmap Img;
        private Bitmap Tileset;
        private Graphics FirstDraw;
        private Graphics SecondDraw;

        /// <summary>
        /// Indexed [column, row] and holding block values, not tile indices; Render maps each one
        /// to a tile through Block.GetBlock.
        /// </summary>
        private int[,] WindowArray;
        private int[] BlockSet;
        public bool EnableAttributeStatus;

        private int TileWidth = 32;
        private int TileHeight = 32;
        private int WindowWidth = 12;
        private int WindowHeight = 11;
        /// <summary>
        /// TilesPerColumn is the modulus and divisor that split a tile index into a tileset column
        /// and row, so it must match the 20-tile width Img is scaled to.
        /// </summary>
        private int TilesPerColumn = 20;
        private int TilesPerRow = 8;

        private Color Fore = Color.White;
        private Color Back = Color.Black;
        private Pen Dashed;
        private System.Windows.Forms.Timer Time;
        private Color ForeText = Color.White;
        /// <summary>
        /// Block value of the last clicked cell; it starts at 64, the same value DrawTile uses for
        /// its blank backing tile.
        /// </summary>
        public int SelectedItem = 64;
        private float FontSize = 8.0F;

        /// <summary>
        /// Cell coordinates of the cursor, kept so Time_Tick can redraw it at the same place on
        /// each tick.
        /// </summary>
        private int cur_x_pos = 0;
        private int cur_y_pos = 0;
        /// <summary>
        /// Set true by the first left click and never cleared in this class; until then, timer
        /// ticks do nothing.
        /// </summary>
        private bool FirstClick = false;

        public BlockSelection(System.Windows.Forms.Timer t)
        {
            Time = t;
            // The control only subscribes to the shared timer; starting and stopping it is left to
            // the caller.
            Time.Tick += new EventHandler(Time_Tick);

            Dashed = new Pen(Fore);
            Dashed.DashOffset = 0;
            // Four on and four off gives a pattern that repeats every 8 units, which is why
            // Time_Tick wraps DashOffset at 8.
            Dashed.DashPattern = new float[] { 4, 4, 4, 4 };

            // 32 × 12 by 32 × 11 gives a 384 by 352 control, so a click inside it always maps to a
            // valid cell.
            this.Width = TileWidth * WindowWidth;
            this.Height = TileHeight * WindowHeight;
            this.BackColor = Color.Black;
            EnableAttributeStatus = false;

            WindowArray = new int[WindowWidth, WindowHeight];
            Tileset = new Bitmap(Properties.Resources.CybenexTileset);
            // Stretches the resource to 640 by 256 whatever its real size, so tile arithmetic can
            // assume 32-pixel cells.
            Img = ResizeBitmap(Tileset, TileWidth * TilesPerColumn, TileHeight * TilesPerRow);

            // Both layers match the control's size so OnPaint can draw them at (0,0) and they line
            // up exactly.
            FirstLayer = new Bitmap(this.Width, this.Height);
            SecondLayer = new Bitmap(this.Width, this.Height);

            FirstDraw = Graphics.FromImage(FirstLayer);
            SecondDraw = Graphics.FromImage(SecondLayer);

            
        }

        /// <summary>
        /// Draws the whole source stretched into a new bitmap of the requested size, without
        /// keeping the aspect ratio; the caller owns the returned bitmap.
        /// </summary>
        public Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            Bitmap result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(result))
                g.DrawImage(b, 0, 0, nWidth, nHeight);
            return result;
        }
        /// <summary>
        /// Advances the dash offset by one per tick, wrapping 7 to 0, so the dashed outline appears
        /// to crawl around the selected cell, then redraws the cursor and repaints at once.
        /// </summary>
        private void Time_Tick(Object sender, EventArgs e)
        {
            if (FirstClick)
            {
                Dashed.DashOffset += 1.0F;
                if (Dashed.DashOffset >= 8.0F)
                    Dashed.DashOffset = 0.0F;

                DrawCursor(cur_x_pos, cur_y_pos);
                this.Refresh();
            }
        }

        /// <summary>
        /// Draws a 3.5-pixel white arrow with a black outline inside the 32-pixel cell at pixel (x,
        /// y). Eight black copies are shifted one pixel in every direction around the centre line,
        /// then the white line goes on top. Any string other than the four directions draws
        /// nothing.
        /// </summary>
        private void DrawLineGFX(string Arrow, int x, int y)
        {
            Pen LineBack = new Pen(Color.Black, 3.5f);
            LineBack.StartCap = LineCap.Square;
            LineBack.EndCap = LineCap.ArrowAnchor;

            Pen Line = new Pen(Color.White, 3.5f);
            Line.StartCap = LineCap.Square;
            Line.EndCap = LineCap.ArrowAnchor;

            switch (Arrow)
            {
                case "Up":

                    // The shaft runs along x + 16 from y + 23 to y + 9, and the arrowhead sits at
                    // the end point, so it points up; the other cases swap or turn these ends.
                    FirstDraw.DrawLine(LineBack, x + 16, y + 23 - 1, x + 16, y + 9 - 1);

                    FirstDraw.DrawLine(LineBack, x + 16 + 1, y + 23 - 1, x + 16 + 1, y + 9 - 1);
                    FirstDraw.DrawLine(LineBack, x + 16 + 1, y + 23, x + 16 + 1, y + 9);
                    FirstDraw.DrawLine(LineBack, x + 16 + 1, y + 23 + 1, x + 16 + 1, y + 9 + 1);

                    FirstDraw.DrawLine(LineBack, x + 16, y + 23 + 1, x + 16, y + 9 + 1);

                    FirstDraw.DrawLine(LineBack, x + 16 - 1, y + 23 + 1, x + 16 - 1, y + 9 + 1);
                    FirstDraw.DrawLine(LineBack, x + 16 - 1, y + 23, x + 16 - 1, y + 9);
                    FirstDraw.DrawLine(LineBack, x + 16 - 1, y + 23 - 1, x + 16 - 1, y + 9 - 1);

                    FirstDraw.DrawLine(Line, x + 16, y + 23, x + 16, y + 9);


                    break;

                case "Right":

                    FirstDraw.DrawLine(LineBack, x + 9, y + 16 - 1, x + 23, y + 16 - 1);

                    FirstDraw.DrawLine(LineBack, x + 9 + 1, y + 16 - 1, x + 23 + 1, y + 16 - 1);
                    FirstDraw.DrawLine(LineBack, x + 9 + 1, y + 16, x + 23 + 1, y + 16);
                    FirstDraw.DrawLine(LineBack, x + 9 + 1, y + 16 + 1, x + 23 + 1, y + 16 + 1);

                    FirstDraw.DrawLine(LineBack, x + 9, y + 16 + 1, x + 23, y + 16 + 1);

                    FirstDraw.DrawLine(LineBack, x + 9 - 1, y + 16 + 1, x + 23 - 1, y + 16 + 1);
                    FirstDraw.DrawLine(LineBack, x + 9 - 1, y + 16, x + 23 - 1, y + 16);
                    FirstDraw.DrawLine(LineBack, x + 9 - 1, y + 16 - 1, x + 23 - 1, y + 16 - 1);

                    FirstDraw.DrawLine(Line, x + 9, y + 16, x + 23, y + 16);

                    break;
                case "Left":

                    FirstDraw.DrawLine(LineBack, x + 23, y + 16 - 1, x + 9, y + 16 - 1);

                    FirstDraw.DrawLine(LineBack, x + 23 + 1, y + 16 - 1, x + 9 + 1, y + 16 - 1);
                    FirstDraw.DrawLine(LineBack, x + 23 + 1, y + 16, x + 9 + 1, y + 16);
                    FirstDraw.DrawLine(LineBack, x + 23 + 1, y + 16 + 1, x + 9 + 1, y + 16 + 1);

                    FirstDraw.DrawLine(LineBack, x + 23, y + 16 + 1, x + 9, y + 16 + 1);

                    FirstDraw.DrawLine(LineBack, x + 23 - 1, y + 16 + 1, x + 9 - 1, y + 16 + 1);
                    FirstDraw.DrawLine(LineBack, x + 23 - 1, y + 16, x + 9 - 1, y + 16);
                    FirstDraw.DrawLine(LineBack, x + 23 - 1, y + 16 - 1, x + 9 - 1, y + 16 - 1);

                    FirstDraw.DrawLine(Line, x + 23, y + 16, x + 9, y + 16);
                    break;

                case "Down":

                    FirstDraw.DrawLine(LineBack, x + 16, y + 9 - 1, x + 16, y + 23 - 1);

                    FirstDraw.DrawLine(LineBack, x + 16 + 1, y + 9 - 1, x + 16 + 1, y + 23 - 1);
                    FirstDraw.DrawLine(LineBack, x + 16 + 1, y + 9, x + 16 + 1, y + 23);
                    FirstDraw.DrawLine(LineBack, x + 16 + 1, y + 9 + 1, x + 16 + 1, y + 23 + 1);

                    FirstDraw.DrawLine(LineBack, x + 16, y + 9 + 1, x + 16, y + 23 + 1);

                    FirstDraw.DrawLine(LineBack, x + 16 - 1, y + 9 + 1, x + 16 - 1, y + 23 + 1);
                    FirstDraw.DrawLine(LineBack, x + 16 - 1, y + 9, x + 16 - 1, y + 23);
                    FirstDraw.DrawLine(LineBack, x + 16 - 1, y + 9 - 1, x + 16 - 1, y + 23 - 1);

                    FirstDraw.DrawLine(Line, x + 16, y + 9, x + 16, y + 23);

                    break;
                default:
                    break;
                    
            }
        }

        /// <summary>
        /// x and y arrive as cell coordinates and are turned into pixels here. Tile is a tileset
        /// index, TileData is the raw block value that decides the extra drawing, and the layering
        /// order below decides what shows on top.
        /// </summary>
        private void DrawTile(int x, int y, int Tile, int TileData, Bitmap Tileset)
        {
            x *= TileWidth;
            y *= TileHeight;

            // Source rectangle for a tile index; for example, tile 45 gives column 45 % 20 = 5 and
            // row 45 / 20 = 2, so the source is (160, 64).
            Rectangle block = new Rectangle(Tile % TilesPerColumn * TileWidth, Tile / TilesPerColumn * TileHeight, TileWidth, TileHeight);
            // Fixed tileset indices used for the attribute arrows; for example, 73 gives column 13
            // and row 3, so the source is (416, 96).
            Rectangle TileArrowUp = new Rectangle(73 % TilesPerColumn * TileWidth, 73 / TilesPerColumn * TileHeight, TileWidth, TileHeight);
            Rectangle TileArrowDown = new Rectangle(74 % TilesPerColumn * TileWidth, 74 / TilesPerColumn * TileHeight, TileWidth, TileHeight);
            Rectangle TileArrowRight = new Rectangle(72 % TilesPerColumn * TileWidth, 72 / TilesPerColumn * TileHeight, TileWidth, TileHeight);
            // Tile for block 64, drawn under values in the 128–163 range and 208–220 so that
            // transparent pixels in their tiles show it rather than black.
            Rectangle BlankTile = new Rectangle(Block.GetBlock(64) % TilesPerColumn * TileWidth, Block.GetBlock(64) / TilesPerColumn * TileHeight, TileWidth, TileHeight);
            Rectangle Dest = new Rectangle(x, y, TileWidth, TileHeight);

            // 128–163 and 208 draw the blank tile and then their own tile. 213–220 do the same and
            // add a 12-point digit equal to TileData − 213, so 216 shows "3". 77 adds "x2", and
            // anything else draws its tile alone.
            switch (TileData)
            {
                case (128):
                case (129):
                case (130):
                case (131):
                case (132):
                case (133):
                case (134):
                case (135):
                case (136):
                case (137):
                case (138):
                case (139):
                case (140):
                case (141):
                case (142):
                case (143):
                case (144):
                case (145):
                case (146):
                case (147):
                case (148):
                case (149):
                case (150):
                case (151):
                case (152):
                case (153):
                case (154):
                case (155):
                case (156):
                case (157):
                case (158):
                case (159):
                case (160):
                case (161):
                case (162):
                case (163):
                case (208):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    break;
                case (213):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "0", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (214):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "1", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (215):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "2", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (216):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "3", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (217):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "4", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (218):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "5", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (219):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "6", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (220):
                    FirstDraw.DrawImage(Tileset, Dest, BlankTile, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "7", 12, Color.Black, Color.White, x + 8, y + 8);
                    break;
                case (77):
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "x2", 10, Color.Black, Color.White, x + 14, y + 16);
                    break;
                default:
                    FirstDraw.DrawImage(Tileset, Dest, block, GraphicsUnit.Pixel);
                    break;
            }

            // When sprite display is on, the same 128–163 and 208 values get a white wash at alpha
            // 80 over the tile.
            if (Main.EnableBlockSpritesStatus == true)
            {
                if (TileData == 208 || (TileData >= 128 && TileData <= 163) == true)
                {
                    FirstDraw.FillRectangle(new SolidBrush(Color.FromArgb(80, Color.White)), x, y, TileWidth, TileHeight);
                }
            }

            // When attribute display is on, 58–61 and 144–147 are dimmed with black at alpha 130
            // and given a drawn arrow; note that 60 maps to Down and 61 to Left. 32–34 instead get
            // arrow tiles 72–74 copied from the tileset. Values 144–147 also fall in the sprite
            // range, so they get the wash first and then the darkening.
            if (Main.EnableBlockAttributeStatus == true)
            {

                switch (TileData)
                {
                    case 58:
                    case 144:
                        FirstDraw.FillRectangle(new SolidBrush(Color.FromArgb(130, Back)), x, y, TileWidth, TileHeight);
                        DrawLineGFX("Up", x, y);
                        break;

                    case 59:
                    case 145:
                        FirstDraw.FillRectangle(new SolidBrush(Color.FromArgb(130, Back)), x, y, TileWidth, TileHeight);
                        DrawLineGFX("Right", x, y);
                        break;

                    case 61:
                    case 147:
                        FirstDraw.FillRectangle(new SolidBrush(Color.FromArgb(130, Back)), x, y, TileWidth, TileHeight);
                        DrawLineGFX("Left", x, y);
                        break;

                    case 60:
                    case 146:
                        FirstDraw.FillRectangle(new SolidBrush(Color.FromArgb(130, Back)), x, y, TileWidth, TileHeight);
                        DrawLineGFX("Down", x, y);
                        break;
                    case 32:
                        FirstDraw.DrawImage(Tileset, Dest, TileArrowRight, GraphicsUnit.Pixel);
                        break;
                    case 33:
                        FirstDraw.DrawImage(Tileset, Dest, TileArrowUp, GraphicsUnit.Pixel);
                        break;
                    case 34:
                        FirstDraw.DrawImage(Tileset, Dest, TileArrowDown, GraphicsUnit.Pixel);
                        break;
                }
            }

            if (Main.EnableBlockDataStatus == true)
            {
                // Prints the raw value as two hex digits at the cell's top-left corner; for
                // example, 213 prints "D5".
                DrawStringGFX(true, String.Format("{0:X2}", TileData), FontSize, Back, ForeText, x, y);
            }
        }

        /// <summary>
        /// Layer chooses the target: true writes to the tile layer and false to the cursor layer.
        /// Eight copies in Back, shifted one pixel around the point, outline the Fore text so it
        /// stays readable on any tile. The Back and Fore parameters hide the fields of the same
        /// name.
        /// </summary>
        private void DrawStringGFX(bool Layer, string Text, float Font, Color Back, Color Fore, int x, int y)
        {
            using (Font TextFont = new Font("Arial", Font, FontStyle.Bold))
            using (SolidBrush BackBrush = new SolidBrush(Back), ForeBrush = new SolidBrush(Fore))
            {
                if (Layer == true)
                {
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x + 0, y - 1);
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x + 1, y - 1);
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x + 1, y + 0);
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x + 1, y + 1);
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x + 0, y + 1);
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x - 1, y + 1);
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x - 1, y + 0);
                    FirstDraw.DrawString(Text, TextFont, BackBrush, x - 1, y - 1);
                    FirstDraw.DrawString(Text, TextFont, ForeBrush, x, y);
                }
                else
                {
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x + 0, y - 1);
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x + 1, y - 1);
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x + 1, y + 0);
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x + 1, y + 1);
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x + 0, y + 1);
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x - 1, y + 1);
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x - 1, y + 0);
                    SecondDraw.DrawString(Text, TextFont, BackBrush, x - 1, y - 1);
                    SecondDraw.DrawString(Text, TextFont, ForeBrush, x, y);
                }
            }
        }

        /// <summary>
        /// Clearing the whole cursor layer first means only one cursor exists at a time; the cell
        /// coordinates are then turned into pixels.
        /// </summary>
        private void DrawCursor(int x, int y)
        {
            x *= TileWidth;
            y *= TileHeight;

            SecondDraw.Clear(Color.Transparent);
            DrawRectangleGFX(Back, x, y, 2);
        }

        /// <summary>
        /// Draws a translucent fill at alpha 80, then a solid outline in the given colour, then the
        /// white dashed outline over it, so the gaps in the dashes show the solid outline
        /// underneath.
        /// </summary>
        private void DrawRectangleGFX(Color Back, int x, int y, float boxwidth)
        {
            SecondDraw.FillRectangle(new SolidBrush(Color.FromArgb(80, Back)), x, y, TileWidth, TileHeight);
            SecondDraw.DrawRectangle(new Pen(Back), x, y, TileWidth, TileHeight);
            SecondDraw.DrawRectangle(Dashed, x, y, TileWidth, TileHeight);
        }

        /// <summary>
        /// Clears the cursor layer and repaints. FirstClick is left as it is, so if a cell was
        /// clicked earlier, the next timer tick draws the cursor again at the stored cell.
        /// </summary>
        public void EraseCursor()
        {
            SecondDraw.Clear(Color.Transparent);
            Refresh();
        }

        /// <summary>
        /// Does nothing until a ROM is loaded. Otherwise it copies the list into the grid row by
        /// row.
        /// </summary>
        public void StoreBlocks()
        {
            if (Main.RomLoaded == true)
            {
                BlockSet = new int[] 
                {
                    0x0D, 0x0E, 0x0F, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x20, 0x21, 0x22,
                    0x3A, 0x3B, 0x3C, 0x3D, 0x3E, 0x43, 0x44, 0x47, 0x48, 0x49, 0x4A, 0x4B, 0x4C, 0x4D, 0xAC, 0xAD, 0xAE,     
                    0xAF, 0x40, 0x70, 0x71, 0x72, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7A, 0x7B, 0x7C, 0x7D, 0x7E,
                    0x7F, 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5, 0xB6, 0xB7, 0xB8, 0xB9, 0xBA, 0xBB, 0xBC, 0xBD, 0xBE, 0xBF,     
                    0x80, 0x81, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89, 0x8A, 0x8B, 0x8C, 0x8D, 0x8E, 0x8F, 0x90,
                    0x91, 0x92, 0x93, 0xA0, 0xA1, 0xA2, 0xA3, 0x98, 0x99, 0x9A, 0x9B, 0x9C, 0x94, 0xD0, 0x40, 0xD1, 0xD2,
                    0xD3, 0xD4, 0xD5, 0xD6, 0xD7, 0xD8, 0xD9, 0xDA, 0xDB, 0xDC, 0xE0, 0xE1, 0xE2, 0xE3, 0xE4, 0xE5, 0xE6,
                    0xE7, 0xE8, 0xE9, 0xEA, 0xEB, 0xEC, 0xED, 0xEE, 0xEF, 0x6C, 0x6D, 0x6E, 0x6F,                
                };

                // page runs from 0 to 131, matching the list's 132 entries exactly; for example,
                // cell (0,1) gets entry 12, which is 0x1A.
                int page = 0;

                for (int y = 0; y < WindowHeight; y++)
                    for (int x = 0; x < WindowWidth; x++, page++)
                        WindowArray[x, y] = BlockSet[page];
            }
        }

        /// <summary>
        /// Picks a tileset by level: below 55 the first, 55–84 the second, and 85 and above the
        /// third. It rescales that tileset, repaints every cell onto the cleared tile layer and
        /// refreshes. The cursor layer is left untouched, so an existing cursor stays visible.
        /// </summary>
        public void Render()
        {
            if (Main.RomLoaded == true)
            {
                if (Level.CurrentLevel < 55)
                    Tileset = Properties.Resources.CybenexTileset;
                else if (Level.CurrentLevel >= 55 && Level.CurrentLevel < 85)
                    Tileset = Properties.Resources.CybenexTileset2;
                else
                    Tileset = Properties.Resources.CybenexTileset3;

                Img = ResizeBitmap(Tileset, TileWidth * TilesPerColumn, TileHeight * TilesPerRow);
                FirstDraw.Clear(Color.Black);

                for (int y = 0; y < WindowHeight; y++)
                    for (int x = 0; x < WindowWidth; x++)
                        DrawTile(x, y, Block.GetBlock(WindowArray[x, y]), WindowArray[x, y], Img);

                Refresh();
            }
        }

        /// <summary>
        /// Integer division maps the click to a cell; for example, (70, 40) becomes (2, 1).
        /// FirstClick and the stored cell are set before the lookup, so the timer targets that cell
        /// even if the lookup fails. Any exception from the lookup or from Main.BlockImage clears
        /// the cursor instead.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int x = e.X / TileWidth;
                int y = e.Y / TileHeight;
                FirstClick = true;

                cur_x_pos = x;
                cur_y_pos = y;

                try
                {
                    SelectedItem = WindowArray[x, y];
                    Main.BlockImage.SetBlockImage(SelectedItem);
                    DrawCursor(x, y);
                    Refresh();
                }
                catch
                {
                    EraseCursor();
                }
            }
        }

        /// <summary>
        /// The tile layer is drawn first and the cursor layer second, so the translucent cursor
        /// always lies on top of the tiles.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(FirstLayer, 0, 0);
            e.Graphics.DrawImage(SecondLayer, 0, 0);
        }
    }
}

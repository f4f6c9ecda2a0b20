/*
 * Draws an editable 16 by 15 grid of 32-pixel tiles inside a PictureBox and turns mouse input into
 * edits of the current level. Render copies the current level's values from Level.Levels into
 * LevelArray, picks one of three tileset images by level number, and paints every cell through
 * DrawTile onto the first offscreen bitmap. CheckSprites then rebuilds the second bitmap with row
 * warnings and level labels. OnPaint only composites the two bitmaps, so each drawing step has to
 * be followed by Refresh before it shows. Left clicks and drags write the selected block into
 * LevelArray, redraw that cell and push the whole array back through SaveModifications, while
 * right clicks pick up a cell's value; switches read from Main decide which overlays DrawTile
 * adds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Adv3CybenexEditor
{
    /// <summary>
    /// Keeps two bitmaps the size of the control: FirstLayer receives tiles and per-cell overlays,
    /// and SecondLayer receives row tints and text labels and is painted on top of it.
    /// </summary>
    public class LevelDisplay : PictureBox
    {
        // Display Layers
        private Bitmap FirstLayer;
        /// <summary>
        /// SecondLayer is cleared to transparent by CheckSprites, so only what CheckSprites and
        /// DrawLevelNumber put there covers the tiles.
        /// </summary>
        private Bitmap SecondLayer;

        // Tileset Image
        private Bitmap Tileset;

        // Graphics Drawing
        private Graphics FirstDraw;
        /// <summary>
        /// Both Graphics objects are made once in the constructor and kept, so all drawing lands in
        /// the bitmaps and reaches the screen only through OnPaint.
        /// </summary>
        private Graphics SecondDraw;

        // Level Array
        private int[,] LevelArray;

        // Tiles Data
        private int TileWidth = 32;
        /// <summary>
        /// Used both to place cells on the layers and to cut 32 by 32 source squares out of the
        /// tileset image.
        /// </summary>
        private int TileHeight = 32;

        // Level Data
        private int LevelWidth = 16;
        /// <summary>
        /// LevelArray is indexed [x, y] with x below LevelWidth and y below LevelHeight, so one
        /// level is 16 * 15 = 240 values, stored row after row in Level.Levels.
        /// </summary>
        private int LevelHeight = 15;

        // Tiles per Row of the level
        private int TilesPerRow = 15;

        // Tiles per Column of the level
        private int TilesPerColumn = 16;

        // Number of tiles per column on the bitmap
        private int TilesetTilesPerColumn = 20;

        // Forecolor and Backcolor
        private Color Fore = Color.LightBlue;
        /// <summary>
        /// Back is the black used for the alpha-130 darkening fills and for the outline of the hex
        /// block labels.
        /// </summary>
        private Color Back = Color.Black;

        // Text Forecolor
        private Color ForeText = Color.White;

        // Font Size
        private float FontSize = 8;

        /// <summary>
        /// Sizes the control from the tile counts, 16 * 32 = 512 pixels wide and 15 * 32 = 480
        /// high, before the layers are made, because both layers take this.Width and this.Height
        /// and must cover the whole grid.
        /// </summary>
        public LevelDisplay()
        {
            this.Height = TilesPerRow * TileHeight;
            this.Width = TilesPerColumn * TileWidth;
            this.BackColor = Color.Black;

            // Holds zeros until Render copies the loaded level into it.
            LevelArray = new int[LevelWidth, LevelHeight];

            // Tileset Bitmap
            Tileset = new Bitmap(Adv3CybenexEditor.Properties.Resources.CybenexTileset);

            // Creating Layers
            FirstLayer = new Bitmap(this.Width, this.Height);
            SecondLayer = new Bitmap(this.Width, this.Height);

            // Creating Draws
            FirstDraw = Graphics.FromImage(FirstLayer);
            SecondDraw = Graphics.FromImage(SecondLayer);
        }

        /// <summary>
        /// Draws a white arrow with a black outline across the middle of one cell; x and y are
        /// already pixel coordinates of the cell's top-left corner. Arrow is matched against
        /// exactly "Up", "Right", "Left" and "Down", and any other string draws nothing.
        /// </summary>
        private void DrawLineGFX(string Arrow, int x, int y)
        {
            Pen blackPen = new Pen(Color.Black, 3.5f);
            blackPen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
            // ArrowAnchor on the end cap puts the arrowhead at the second point given to DrawLine,
            // so the point order in each case sets the direction.
            blackPen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

            Pen whitePen = new Pen(Color.White, 3.5f);
            whitePen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
            whitePen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

            switch (Arrow)
            {
                case "Up":
                    // The black line is drawn at the eight positions one pixel around the centre
                    // line and the white line last on the centre, so the black shows as a border.
                    // For a cell at (64, 32) the white line runs from (80, 55) up to (80, 41).
                    FirstDraw.DrawLine(blackPen, x + 16, y + 23 - 1, x + 16, y + 9 - 1);

                    FirstDraw.DrawLine(blackPen, x + 16 + 1, y + 23 - 1, x + 16 + 1, y + 9 - 1);
                    FirstDraw.DrawLine(blackPen, x + 16 + 1, y + 23 + 0, x + 16 + 1, y + 9 + 0);
                    FirstDraw.DrawLine(blackPen, x + 16 + 1, y + 23 + 1, x + 16 + 1, y + 9 + 1);

                    FirstDraw.DrawLine(blackPen, x + 16, y + 23 + 1, x + 16, y + 9 + 1);

                    FirstDraw.DrawLine(blackPen, x + 16 - 1, y + 23 + 1, x + 16 - 1, y + 9 + 1);
                    FirstDraw.DrawLine(blackPen, x + 16 - 1, y + 23 + 0, x + 16 - 1, y + 9 + 0);
                    FirstDraw.DrawLine(blackPen, x + 16 - 1, y + 23 - 1, x + 16 - 1, y + 9 - 1);

                    FirstDraw.DrawLine(whitePen, x + 16, y + 23, x + 16, y + 9);
                    break;
                case "Right":
                    // Right runs from x + 9 to x + 23 at mid-height, putting the head toward
                    // larger x.
                    FirstDraw.DrawLine(blackPen, x + 9, y + 16 - 1, x + 23, y + 16 - 1);

                    FirstDraw.DrawLine(blackPen, x + 9 + 1, y + 16 - 1, x + 23 + 1, y + 16 - 1);
                    FirstDraw.DrawLine(blackPen, x + 9 + 1, y + 16 + 0, x + 23 + 1, y + 16 + 0);
                    FirstDraw.DrawLine(blackPen, x + 9 + 1, y + 16 + 1, x + 23 + 1, y + 16 + 1);

                    FirstDraw.DrawLine(blackPen, x + 9, y + 16 + 1, x + 23, y + 16 + 1);

                    FirstDraw.DrawLine(blackPen, x + 9 - 1, y + 16 + 1, x + 23 - 1, y + 16 + 1);
                    FirstDraw.DrawLine(blackPen, x + 9 - 1, y + 16 + 0, x + 23 - 1, y + 16 + 0);
                    FirstDraw.DrawLine(blackPen, x + 9 - 1, y + 16 - 1, x + 23 - 1, y + 16 - 1);

                    FirstDraw.DrawLine(whitePen, x + 9, y + 16, x + 23, y + 16);
                    break;
                case "Left":
                    // Left uses the Right points in reverse order, so the head lands at x + 9.
                    FirstDraw.DrawLine(blackPen, x + 23, y + 16 - 1, x + 9, y + 16 - 1);

                    FirstDraw.DrawLine(blackPen, x + 23 + 1, y + 16 - 1, x + 9 + 1, y + 16 - 1);
                    FirstDraw.DrawLine(blackPen, x + 23 + 1, y + 16 + 0, x + 9 + 1, y + 16 + 0);
                    FirstDraw.DrawLine(blackPen, x + 23 + 1, y + 16 + 1, x + 9 + 1, y + 16 + 1);

                    FirstDraw.DrawLine(blackPen, x + 23, y + 16 + 1, x + 9, y + 16 + 1);

                    FirstDraw.DrawLine(blackPen, x + 23 - 1, y + 16 + 1, x + 9 - 1, y + 16 + 1);
                    FirstDraw.DrawLine(blackPen, x + 23 - 1, y + 16 + 0, x + 9 - 1, y + 16 + 0);
                    FirstDraw.DrawLine(blackPen, x + 23 - 1, y + 16 - 1, x + 9 - 1, y + 16 - 1);

                    FirstDraw.DrawLine(whitePen, x + 23, y + 16, x + 9, y + 16);
                    break;
                case "Down":
                    // Down reverses the Up points, putting the head at y + 23.
                    FirstDraw.DrawLine(blackPen, x + 16, y + 9 - 1, x + 16, y + 23 - 1);

                    FirstDraw.DrawLine(blackPen, x + 16 + 1, y + 9 - 1, x + 16 + 1, y + 23 - 1);
                    FirstDraw.DrawLine(blackPen, x + 16 + 1, y + 9 + 0, x + 16 + 1, y + 23 + 0);
                    FirstDraw.DrawLine(blackPen, x + 16 + 1, y + 9 + 1, x + 16 + 1, y + 23 + 1);

                    FirstDraw.DrawLine(blackPen, x + 16, y + 9 + 1, x + 16, y + 23 + 1);

                    FirstDraw.DrawLine(blackPen, x + 16 - 1, y + 9 + 1, x + 16 - 1, y + 23 + 1);
                    FirstDraw.DrawLine(blackPen, x + 16 - 1, y + 9 + 0, x + 16 - 1, y + 23 + 0);
                    FirstDraw.DrawLine(blackPen, x + 16 - 1, y + 9 - 1, x + 16 - 1, y + 23 - 1);

                    FirstDraw.DrawLine(whitePen, x + 16, y + 9, x + 16, y + 23);
                    break;
            }
        }

        /// <summary>
        /// Paints one cell onto FirstLayer without clearing it first; x and y arrive as grid
        /// coordinates and are turned into pixels, Tile picks the tileset picture and TileData, the
        /// raw level value, chooses the overlays. A tileset index maps to column Tile % 20 and row
        /// Tile / 20, each times 32, so index 73 gives column 13, row 3, the square at (416, 96).
        /// Callers must Refresh afterwards.
        /// </summary>
        private void DrawTile(int x, int y, int Tile, int TileData)
        {
            // Tile Multiplied by Tile Width
            x = (x * TileWidth);

            // Tile Multiplied by Tile Height
            y = (y * TileHeight);

            // Rectangle of Larger Size, i.e. AxB
            //  Where, A = Column, B = Row
            Rectangle TileOrigin = new Rectangle(
                (Tile % TilesetTilesPerColumn) * TileWidth,
                (Tile / TilesetTilesPerColumn) * TileHeight,
                TileWidth, TileHeight);

            // Rectangle of Larger Size, i.e. AxB
            //  Where, A = Column, B = Row
            // Arrow Up
            Rectangle TileArrowUp = new Rectangle(
                (73 % TilesetTilesPerColumn) * TileWidth,
                (73 / TilesetTilesPerColumn) * TileHeight,
                TileWidth, TileHeight);

            // Rectangle of Larger Size, i.e. AxB
            //  Where, A = Column, B = Row
            // Arrow Down
            Rectangle TileArrowDown = new Rectangle(
                (74 % TilesetTilesPerColumn) * TileWidth,
                (74 / TilesetTilesPerColumn) * TileHeight,
                TileWidth, TileHeight);

            // Rectangle of Larger Size, i.e. AxB
            //  Where, A = Column, B = Row
            // Arrow Right
            Rectangle TileArrowRight = new Rectangle(
                (72 % TilesetTilesPerColumn) * TileWidth,
                (72 / TilesetTilesPerColumn) * TileHeight,
                TileWidth, TileHeight);

            // Rectangle of Larger Size, i.e. AxB
            //  Where, A = Column, B = Row
            // Floor Texture (Default - Special Block)
            Rectangle TileFloorTexture = new Rectangle(
                (Block.GetBlock(64) % TilesetTilesPerColumn) * TileWidth,
                (Block.GetBlock(64) / TilesetTilesPerColumn) * TileHeight,
                TileWidth, TileHeight);

            // Rectangle of Larger Size, i.e. AxB
            //  Where, A = Column, B = Row
            Rectangle Cover = new Rectangle(
                x, y,
                TileWidth, TileHeight);

            // Check Tile Data Number
            switch (TileData)
            {
                // Cybenex (208)
                case 208:
                // Enemies
                case 128:
                case 129:
                case 130:
                case 131:
                case 132:
                case 133:
                case 134:
                case 135:
                case 136:
                case 137:
                case 138:
                case 139:
                case 140:
                case 141:
                case 142:
                case 143:
                case 144:
                case 145:
                case 146:
                case 147:
                case 148:
                case 149:
                case 150:
                case 151:
                case 152:
                case 153:
                case 154:
                case 155:
                case 156:
                case 157:
                case 158:
                case 159:
                case 160:
                case 161:
                case 162:
                case 163:
                    // Cybenex and enemy values draw the floor texture first and their own picture
                    // over it, so the sprite is layered on a floor.
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    break;
                // Kill Object
                case 213:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    // Values 213 to 220 also get a digit 0 to 7 in 12-point text, placed FontSize,
                    // here 8, pixels in from the cell's top-left corner.
                    DrawStringGFX(true, "0", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;
                // Object 1
                case 214:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "1", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;

                // Object 2
                case 215:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "2", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;

                // Object 3
                case 216:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "3", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;

                // Object 4
                case 217:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "4", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;

                // Object 5
                case 218:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "5", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;

                // Object 6
                case 219:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "6", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;

                // Object 7
                case 220:
                    FirstDraw.DrawImage(Tileset, Cover, TileFloorTexture, GraphicsUnit.Pixel);
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "7", 12, Color.Black, Color.White,
                        x + (int)Math.Floor(FontSize), y + (int)Math.Floor(FontSize));
                    break;

                // ENR Object
                case 77:
                    // Value 77 skips the floor layer and gets an "x2" label in 10-point text at x
                    // + 14 and y + 16, which is FontSize * 2 floored.
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    DrawStringGFX(true, "x2", 10, Color.Black, Color.White,
                       x + 14, y + (int)Math.Floor(FontSize * 2));
                    break;

                // Role of Rest (Default)
                default:
                    // Every other value draws only its own tileset picture.
                    FirstDraw.DrawImage(Tileset, Cover, TileOrigin, GraphicsUnit.Pixel);
                    break;
            }

            // If Sprites are enabled
            if (Main.EnableSpritesStatus)
            {
                // if the TileData is ( Cybenex OR an Enemy )
                if (TileData == 208 || (TileData >= 128 && TileData <= 163))
                {
                    // With sprites enabled, the same Cybenex and enemy values get a white wash at
                    // alpha 80 over the cell.
                    FirstDraw.FillRectangle(
                        new SolidBrush(Color.FromArgb(80, Color.White)),
                        x,
                        y,
                        TileWidth,
                        TileHeight);
                }
            }

            // Transparent Backcolor
            if (Main.EnableTransparencyStatus)
            {
                // The transparency option darkens each cell with black at alpha 130; it comes
                // after the sprite wash, so the wash is darkened too.
                FirstDraw.FillRectangle(
                    new SolidBrush(Color.FromArgb(130, Back)),
                    x,
                    y,
                    TileWidth,
                    TileHeight);
            }

            // If Attributes are enabled
            if (Main.EnableAttributeStatus)
            {
                // Attribute values get a further darkening and a drawn arrow. Because 144 to 147
                // lie inside the enemy range 128 to 163, those cells have already had the floor,
                // sprite and transparency steps and get the arrow on top of them.
                switch (TileData)
                {
                    // Arrow Up (58)
                    // and Attributes .
                    case 58:
                    case 144:
                        // This fill stacks on the transparency fill when that option is on, so
                        // attribute cells end up darker than the cells around them.
                        FirstDraw.FillRectangle(
                            new SolidBrush(Color.FromArgb(130, Back)),
                            x,
                            y,
                            TileWidth,
                            TileHeight);

                        // x and y are pixel values here because they were multiplied by the tile
                        // size at the top of the method.
                        DrawLineGFX("Up", x, y);
                        break;

                    // Arrow Right (59)
                    // and attributes.
                    case 59:
                    case 145:
                        FirstDraw.FillRectangle(
                            new SolidBrush(Color.FromArgb(130, Back)),
                            x,
                            y,
                            TileWidth,
                            TileHeight);

                        DrawLineGFX("Right", x, y);
                        break;

                    // Arrow Left (61)
                    // and attributes.
                    case 61:
                    // Left is 61 and 147 while Down is 60 and 146, so the cases are not in value
                    // order.
                    case 147:
                        FirstDraw.FillRectangle(
                            new SolidBrush(Color.FromArgb(130, Back)),
                            x,
                            y,
                            TileWidth,
                            TileHeight);

                        DrawLineGFX("Left", x, y);
                        break;

                    // Arrow Down (60)
                    // and attributes.
                    case 60:
                    case 146:
                        FirstDraw.FillRectangle(
                            new SolidBrush(Color.FromArgb(130, Back)),
                            x,
                            y,
                            TileWidth,
                            TileHeight);

                        DrawLineGFX("Down", x, y);
                        break;

                    // Tiles
                    default:
                        // Arrow Right
                        if (TileData == 32)
                        {
                            // Values 32, 33 and 34 get an arrow picture from the tileset, indices
                            // 72, 73 and 74, drawn over their own picture instead of a drawn line.
                            FirstDraw.DrawImage(Tileset, Cover, TileArrowRight, GraphicsUnit.Pixel);
                        }
                        // Arrow Up
                        else if (TileData == 33)
                        {
                            FirstDraw.DrawImage(Tileset, Cover, TileArrowUp, GraphicsUnit.Pixel);
                        }
                        // Arrow Down
                        else if (TileData == 34)
                        {
                            FirstDraw.DrawImage(Tileset, Cover, TileArrowDown, GraphicsUnit.Pixel);
                        }
                        break;
                }
            }

            // If Block Values are enabled
            if (Main.EnableBlockStatus)
            {
                // Draw it with HEX format
                DrawStringGFX(true, String.Format("{0:X2}",
                    TileData), FontSize, Back, ForeText, x, y);
            }

            // If Grids are enabled
            if (Main.EnableGridStatus)
            {
                // Before this, the hex label is drawn at the cell's corner in 8-point white with a
                // black outline, so 208 shows as D0; the grid then outlines the cell with a
                // one-pixel white rectangle.
                FirstDraw.DrawRectangle(new Pen(new SolidBrush(ForeText)), x, y, TileWidth, TileHeight);
            }
        }

        // Drawing Trans without transparent back (0,0,0, alpha)
        public void DrawTrans()
        {
            // Darkens the whole 512 by 480 area of FirstLayer in one fill; cells that DrawTile
            // already darkened get a second layer of it.
            if (Main.EnableTransparencyStatus)
            {
                FirstDraw.FillRectangle(
                    new SolidBrush(Color.FromArgb(130, Back)),
                    0,
                    0,
                    TilesPerColumn * TileWidth,
                    TilesPerRow * TileHeight);
            }

            // Invalidate any proccess that is
            // on the cache to avoid drawing issues.
            Refresh();
        }

        /// <summary>
        /// Writes all 240 values of LevelArray into the current level through Level.SetLevelData,
        /// even when only one cell changed. The index runs along each row before moving down, the
        /// order Render reads in, so cell (3, 2) goes to 2 * 16 + 3 = 35. Nothing is written while
        /// no ROM is loaded.
        /// </summary>
        private void SaveModifications()
        {
            if (Main.RomLoaded == true)
            {
                int i = 0;
                for (int y = 0; y < LevelHeight; y++)
                {
                    for (int x = 0; x < LevelWidth; x++, i++)
                        Level.SetLevelData(Level.CurrentLevel, i, LevelArray[x, y]);
                }
            }
        }

        /// <summary>
        /// Rebuilds both layers from the stored level. With no ROM loaded it does nothing and the
        /// layers keep their previous pictures. The tileset is chosen by level number with the same
        /// 55 and 85 limits that DrawLevelNumber uses for its label colours.
        /// </summary>
        public void Render()
        {
            // Check if Rom is Loaded
            if (Main.RomLoaded == true)
            {
                // CybenexTileset 1 = 0 to 54
                if (Level.CurrentLevel < 55)
                {
                    Tileset = Adv3CybenexEditor.Properties.Resources.CybenexTileset;
                }
                // CybenexTileset 2 = 55 to 84
                else if (Level.CurrentLevel >= 55 && Level.CurrentLevel < 85)
                {
                    Tileset = Adv3CybenexEditor.Properties.Resources.CybenexTileset2;
                }
                // CybenexTileset 3 = 85 and up
                else
                {
                    Tileset = Adv3CybenexEditor.Properties.Resources.CybenexTileset3;
                }

                // Clear Graphics
                FirstDraw.Clear(Color.Black);

                // Tile
                int t = 0;

                // Level
                for (int y = 0; y < LevelHeight; y++)
                {
                    for (int x = 0; x < LevelWidth; x++, t++)
                    {
                        // Copies the stored value at index t = y * 16 + x while drawing, so after
                        // Render the array mirrors the stored level and later mouse edits start
                        // from it; the value returned by Block.GetBlock is what DrawTile uses as
                        // the tileset index.
                        LevelArray[x, y] = Level.Levels[Level.CurrentLevel][t];

                        // Draw Tile
                        DrawTile(x, y, Block.GetBlock(LevelArray[x, y]), LevelArray[x, y]);
                    }
                }

                // Check Sprites
                CheckSprites();

                // Redraw
                Refresh();
            }
        }

        /// <summary>
        /// Draws bold Arial text with a one-pixel outline: Back at the eight offsets around (x, y),
        /// then Fore on top at (x, y). Layer true writes to FirstLayer with the tiles, false to
        /// SecondLayer, which CheckSprites clears. The Back and Fore parameters hide the fields of
        /// the same names inside this method.
        /// </summary>
        private void DrawStringGFX(bool Layer, string Text, float Font, Color Back, Color Fore, int x, int y)
        {
            if (Layer)
            {
                // Back Color
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 0, y - 1);
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 1, y - 1);
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 1, y + 0);
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 1, y + 1);
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 0, y + 1);
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x - 1, y + 1);
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x - 1, y + 0);
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x - 1, y - 1);
                // Fore Color
                FirstDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Fore), x, y);
            }
            else
            {
                // Back Color
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 0, y - 1);
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 1, y - 1);
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 1, y + 0);
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 1, y + 1);
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x + 0, y + 1);
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x - 1, y + 1);
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x - 1, y + 0);
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Back), x - 1, y - 1);
                // Fore Color
                SecondDraw.DrawString(Text, new Font("Arial", Font, FontStyle.Bold), new SolidBrush(Fore), x, y);
            }
        }

        /// <summary>
        /// Labels the current level on SecondLayer starting at x = 449, in column 14: "RM#" at y 82
        /// and a prefix plus Level.GetLevelID at y 97, green below level 55, blue below 85 and red
        /// otherwise, then "PWR" at y 275.
        /// </summary>
        void DrawLevelNumber()
        {
            if (Level.CurrentLevel < 55)
            {
                DrawStringGFX(false, "RM#", 8, Color.Green, Color.White, 449, 82);
                DrawStringGFX(false, "(OW) " + Level.GetLevelID(Level.CurrentLevel), 8, Color.Green, Color.White, 449, 97);
            }
            else if (Level.CurrentLevel < 85)
            {
                DrawStringGFX(false, "RM#", 8, Color.Blue, Color.White, 449, 82);
                DrawStringGFX(false, "(UW) " + Level.GetLevelID(Level.CurrentLevel), 8, Color.Blue, Color.White, 449, 97);
            }
            else
            {
                DrawStringGFX(false, "RM#", 8, Color.Red, Color.White, 449, 82);
                DrawStringGFX(false, "(UnW) " + Level.GetLevelID(Level.CurrentLevel), 8, Color.Red, Color.White, 449, 97);
            }

            DrawStringGFX(false, "PWR", 8, Color.BlueViolet, Color.White, 449, 275);
        }

        /// <summary>
        /// Rebuilds SecondLayer: clears it to transparent, tints in crimson at alpha 100 each
        /// full-width row that holds five or more Cybenex or enemy values when sprites are enabled,
        /// and redraws the level labels that the clear erased.
        /// </summary>
        void CheckSprites()
        {
            SecondDraw.Clear(Color.Transparent);

            if (Main.EnableSpritesStatus)
            {
                for (int y = 0; y < LevelHeight; y++)
                {
                    int Object = 0;
                    for (int x = 0; x < LevelWidth; x++)
                    {
                        // Counting stops at five because only reaching five is tested; a row with
                        // 2 such values stays clear, and one with 7 counts up to 5 and is tinted.
                        if (Object < 5)
                        {
                            if (LevelArray[x, y] == 208 || (LevelArray[x, y] >= 128 && LevelArray[x, y] <= 163))
                            {
                                Object++;
                            }
                        }
                    }
                    if (Object >= 5)
                        SecondDraw.FillRectangle(
                            new SolidBrush(Color.FromArgb(100, Color.Crimson)),
                            0,
                            y * TileHeight,
                            LevelWidth * TileWidth,
                            TileHeight);
                }
            }

            // Runs whether or not sprites are enabled, so the labels show in every case.
            DrawLevelNumber();
        }

        // Check MouseClick
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // If Right Button was down
            if (e.Button == MouseButtons.Right)
            {
                // Right click picks up a cell: the pixel position divided by 32 gives the cell, so
                // (100, 70) is cell (3, 2), and its value becomes the selection in Main.BlockBox
                // and its preview image.
                int x = e.X / TileWidth;
                int y = e.Y / TileHeight;

                try
                {
                    Main.BlockBox.SelectedItem = LevelArray[x, y];
                    Main.BlockImage.SetBlockImage(Main.BlockBox.SelectedItem);
                }
                catch
                {
                    // Any exception in the pick-up, such as an index outside LevelArray, is caught
                    // and ends the handler.
                    return;
                }
            }

            // If Left Button was down
            if (e.Button == MouseButtons.Left)
            {
                // A left click goes through OnMouseMove, so a single click paints a cell the same
                // way a drag does.
                OnMouseMove(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Shows the cell under the pointer in Main.PointerCoordinates on every move; painting
            // happens only while the left button is held.
            int x = e.X / TileWidth;
            int y = e.Y / TileHeight;

            Main.PointerCoordinates.Text = String.Format("X:{0}, Y:{1}", x, y);

            // Left Click
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // The array is updated first so DrawTile and CheckSprites see the new value;
                    // SaveModifications then copies the whole array into the level data and
                    // Refresh shows both layers. Only the edited cell is redrawn, and the other
                    // cells keep their pixels. An index outside the grid throws here before
                    // anything changes, and the empty catch discards it.
                    LevelArray[x, y] = Main.BlockBox.SelectedItem;
                    DrawTile(x, y, Block.GetBlock(LevelArray[x, y]), LevelArray[x, y]);
                    CheckSprites();
                    SaveModifications();
                    Refresh();
                }
                catch
                {
                }
            }
        }

        // Redraw the PictureBox
        protected override void OnPaint(PaintEventArgs e)
        {
            // Draw First Layer
            e.Graphics.DrawImage(FirstLayer, 0, 0);

            // Draw Second Layer
            e.Graphics.DrawImage(SecondLayer, 0, 0);
        }
    }
}

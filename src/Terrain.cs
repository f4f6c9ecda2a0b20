namespace Adv3CybenexEditor
{
    public static class Terrain
    {
        // Small rooms: the border on rows and columns 0 to 12, around an 11x11 inside
        public static int[] CleanLevelSmall = Room(12, Block.Blocks.Floor);
        public static int[] CleanLevelSmallWater = Room(12, Block.Blocks.Water);
        public static int[] CleanLevelSmallLava = Room(12, Block.Blocks.Lava);
        public static int[] CleanLevelSmallRock = Room(12, Block.Blocks.Rock);
        public static int[] CleanLevelSmallTree = Room(12, Block.Blocks.Tree);

        // Large rooms: the border on rows and columns 0 to 13, around a 12x12 inside
        public static int[] CleanLevelLargeFloor = Room(13, Block.Blocks.Floor);
        public static int[] CleanLevelLargeWater = Room(13, Block.Blocks.Water);
        public static int[] CleanLevelLargeLava = Room(13, Block.Blocks.Lava);
        public static int[] CleanLevelLargeRock = Room(13, Block.Blocks.Rock);
        public static int[] CleanLevelLargeTree = Room(13, Block.Blocks.Tree);

        // Builds a room of 16x15 tiles (index = y * 16 + x), the rest (HUD columns, row 14) stays 0
        private static int[] Room(int Last, Block.Blocks Inside)
        {
            int[] Level = new int[240];
            for (int y = 0; y <= Last; y++)
            {
                for (int x = 0; x <= Last; x++)
                {
                    Block.Blocks Tile;
                    if (y == 0)
                        Tile = x == 0 ? Block.Blocks.BorderTopLeft : x == Last ? Block.Blocks.BorderTopRight : Block.Blocks.HorizontalBorderTop;
                    else if (y == Last)
                        Tile = x == 0 ? Block.Blocks.BorderBottomLeft : x == Last ? Block.Blocks.BorderBottomRight : Block.Blocks.HorizontalBorderBottom;
                    else if (x == 0 || x == Last)
                        Tile = Block.Blocks.VerticalBorder;
                    else
                        Tile = Inside;
                    Level[y * 16 + x] = (int)Tile;
                }
            }
            return Level;
        }
    }
}

/*
 * Names the integer codes the editor works with and turns a block code into a second code. The
 * nested enums name blocks, power-ups, sprites, enemy types, sound effects, music, level sets,
 * level graphics and palettes. Block.GetBlock maps one code to another through a single switch. A
 * member of Blocks, Power, Sprites or Spawn cast to int can be passed straight to GetBlock; for
 * example, (int)Block.Blocks.Rock is 13, which GetBlock maps to 0. No state is shared and no call
 * order is needed.
 */
namespace Adv3CybenexEditor
{
    /// <summary>
    /// A separate, non-static class holding its own Blocks enum, distinct from Block.Blocks.
    /// </summary>
    class OverworldBlock
    {
        /// <summary>
        /// These values are not named in Block.Blocks or in GetBlock's cases. 26 is also
        /// Block.Blocks.BorderBottomRight, so GetBlock returns 52 for TreeTopRight, while
        /// TreeTopLeft (10) falls to the default of 159.
        /// </summary>
        public enum Blocks : int
        {
            TreeTopLeft = 10,
            TreeTopRight = 26
        }
    }

    /// <summary>
    /// Holds the code mapping and every named code set except OverworldBlock's.
    /// </summary>
    public static class Block
    {
        /// <summary>
        /// Pure lookup with no side effects, so calls can run in any order. Several inputs can
        /// share one output, so the mapping cannot be inverted uniquely.
        /// </summary>
        public static int GetBlock(int block)
        {
            // C# forbids duplicate case labels, so each input matches at most one case. The order
            // of the cases never changes the result, which is why 228 can sit first.
            switch (block)
            {
                // 228 starts the second four-code run of the 224–239 block: 228 gives 56, and
                // 229–231 give 57–59.
                case 228: return 56;
                // All three door codes collapse to 55.
                case 32:
                case 33:
                case 34: return 55;
                // 18 and 25 both give 12, and 20 (below) and 27 both give 15, so two inputs share
                // each of these outputs.
                case 18: return 12;
                case 25: return 12;
                case 17: return 13;
                case 20: return 15;
                case 19: return 14;
                case 23: return 34;
                case 27: return 15;
                case 24: return 35;
                case 26: return 52;
                case 21: return 32;
                case 22: return 33;
                case 75: return 22;
                case 67: return 20;
                case 68: return 21;
                case 13: return 0;
                case 208: return 3;
                case 14: return 1;
                case 15: return 2;
                case 64: return 122;
                case 76:
                case 77: return 23;
                case 172: return 41;
                case 174: return 42;
                case 173: return 120;
                case 175: return 121;
                // Every water code, from 58 through 62, yields 60.
                case 58:
                case 59:
                case 60:
                case 61:
                case 62: return 60;
                case 71: return 80;
                case 72: return 81;
                case 73: return 82;
                case 74: return 83;
                case 209: return 16;
                case 210: return 17;
                case 211: return 18;
                case 212: return 19;
                // Sprites 128–147 go in runs of four consecutive outputs, each run 20 above the
                // last: 128→4, 132→24, 136→44, 140→64, 144→84.
                case 128: return 4;
                case 129: return 5;
                case 130: return 6;
                case 131: return 7;
                case 132: return 24;
                case 133: return 25;
                case 134: return 26;
                case 135: return 27;
                case 136: return 44;
                case 137: return 45;
                case 138: return 46;
                case 139: return 47;
                case 140: return 64;
                case 141: return 65;
                case 142: return 66;
                case 143: return 67;
                case 144: return 84;
                case 145: return 85;
                case 146: return 86;
                case 147: return 87;
                // This run keeps the stride past 84: 160–163 give 104–107, then 152–155 give
                // 124–127, even though 160 is the larger input.
                case 160: return 104;
                case 161: return 105;
                case 162: return 106;
                case 163: return 107;
                case 152: return 124;
                case 153: return 125;
                case 154: return 126;
                case 155: return 127;
                // All four snake inputs, 156 to 159, give 144, and all of 148 to 151 give 145. The
                // direction therefore does not change the output for these two sprites.
                case 156: return 144;
                case 157: return 144;
                case 158: return 144;
                case 159: return 144;
                case 148: return 145;
                case 151: return 145;
                case 150: return 145;
                case 149: return 145;
                // The four sand corners map in rotated order: 111→100, 108→101, 109→102, 110→103.
                case 111: return 100;
                case 108: return 101;
                case 109: return 102;
                case 110: return 103;
                // Sand 112–127 follows the same stride of 20 from 8: 112→8, 116→28, 120→48,
                // 124→68, with each run of four consecutive.
                case 112: return 8;
                case 113: return 9;
                case 114: return 10;
                case 115: return 11;
                case 116: return 28;
                case 117: return 29;
                case 118: return 30;
                case 119: return 31;
                case 120: return 48;
                case 121: return 49;
                case 122: return 50;
                case 123: return 51;
                case 124: return 68;
                case 125: return 69;
                case 126: return 70;
                case 127: return 71;
                // Grass 176–191 uses the stride of 20 from 88: 176→88, 180→108, 184→128, 188→148.
                case 176: return 88;
                case 177: return 89;
                case 178: return 90;
                case 179: return 91;
                case 180: return 108;
                case 181: return 109;
                case 182: return 110;
                case 183: return 111;
                case 184: return 128;
                case 185: return 129;
                case 186: return 130;
                case 187: return 131;
                case 188: return 148;
                case 189: return 149;
                case 190: return 150;
                case 191: return 151;
                // Heart codes 224–239 form four runs from 36 (36, 56, 76, 96); 227 gives 39 and
                // 232 gives 76.
                case 224: return 36;
                case 225: return 37;
                case 226: return 38;
                case 227: return 39;
                case 229: return 57;
                case 230: return 58;
                case 231: return 59;
                case 232: return 76;
                case 233: return 77;
                case 234: return 78;
                case 235: return 79;
                case 236: return 96;
                case 237: return 97;
                case 238: return 98;
                case 239: return 99;
                // All eight spawn codes, 213 to 220, give 116.
                case 213:
                case 214:
                case 215:
                case 216:
                case 217:
                case 218:
                case 219:
                case 220: return 116;
                // Any code not listed, including negatives, values above 239 and gaps such as 10
                // or 100, returns 159.
                default: return 159;
            }
        }

        /// <summary>
        /// Level block codes. Chest (228) has the same value as Power.Heart4.
        /// </summary>
        public enum Blocks : int
        {
            Rock = 13,
            Tree = 14,
            Lava = 15,
            BorderTopLeft = 17,
            HorizontalBorderTop = 18,
            BorderTopRight = 19,
            BorderTopLeftB = 20,
            WallShadow = 21,
            Wall = 22,
            BorderTopRightB = 23,
            BorderBottomLeft = 24,
            HorizontalBorderBottom = 25,
            BorderBottomRight = 26,
            VerticalBorder = 27,
            DoorNext = 32,
            DoorUp = 33,
            DoorDown = 34,
            WaterUp = 58,
            WaterRight = 59,
            WaterDown = 60,
            WaterLeft = 61,
            Water = 62,
            Floor = 64,
            BridgeVertical = 67,
            BridgeHorizontal = 68,
            ArrowDown = 71,
            ArrowLeft = 72,
            ArrowUp = 73,
            ArrowRight = 74,
            Boulder = 75,
            Heart = 76,
            Magic = 77,
            SandCornerTopLeft = 108,
            SandCornerTopRight = 109,
            SandCornerBottomLeft = 110,
            SandCornerBottomRight = 111,
            SandSquareLeft = 112,
            SandSquareLeftRight = 113,
            SandSquareRight = 114,
            SandSquareTop = 115,
            SandSquareTopBottom = 116,
            SandSquareBottom = 117,
            SandTopLeft = 118,
            SandTop = 119,
            SandTopRight = 120,
            SandLeft = 121,
            Sand = 122,
            SandRight = 123,
            SandBottomLeft = 124,
            SandBottom = 125,
            SandBottomRight = 126,
            SandSquare = 127,
            BrokenBridgeVertical = 172,
            BrokenBridgeVerticalCrack = 173,
            BrokenBridgeHorizontal = 174,
            BrokenBridgeHorizontalCrack = 175,
            GrassSquareLeft = 176,
            GrassSquareLeftRight = 177,
            GrassSquareRight = 178,
            GrassSquareTop = 179,
            GrassSquareTopBottom = 180,
            GrassSquareBottom = 181,
            GrassTopLeft = 182,
            GrassTop = 183,
            GrassTopRight = 184,
            GrassLeft = 185,
            Grass = 186,
            GrassRight = 187,
            GrassBottomLeft = 188,
            GrassBottom = 189,
            GrassBottomRight = 190,
            GrassSquare = 191,
            Chest = 228
        }

        /// <summary>
        /// Container and the three powers are 209–212, which GetBlock maps to 16–19. The Heart
        /// members run 224–239, one per hex digit 0–F.
        /// </summary>
        public enum Power : int
        {
            Container = 209,
            ArrowPower = 210,
            BridgePower = 211,
            MalletPower = 212,
            Heart0 = 224,
            Heart1 = 225,
            Heart2 = 226,
            Heart3 = 227,
            Heart4 = 228,
            Heart5 = 229,
            Heart6 = 230,
            Heart7 = 231,
            Heart8 = 232,
            Heart9 = 233,
            HeartA = 234,
            HeartB = 235,
            HeartC = 236,
            HeartD = 237,
            HeartE = 238,
            HeartF = 239
        }

        /// <summary>
        /// Sprites come in groups of four consecutive codes. For Snake, Right is 159 and Left is
        /// 157. Cybenex (208) gives 3 in GetBlock.
        /// </summary>
        public enum Sprites : int
        {
            LeeperUp = 128,
            LeeperRight = 129,
            LeeperDown = 130,
            LeeperLeft = 131,
            RockyUp = 132,
            RockyRight = 133,
            RockyDown = 134,
            RockyLeft = 135,
            AlmaUp = 136,
            AlmaRight = 137,
            AlmaDown = 138,
            AlmaLeft = 139,
            GolUp = 140,
            GolRight = 141,
            GolDown = 142,
            GolLeft = 143,
            DonUp = 144,
            DonRight = 145,
            DonDown = 146,
            DonLeft = 147,
            MedusaUp = 148,
            MedusaRight = 149,
            MedusaDown = 150,
            MedusaLeft = 151,
            SkullUp = 152,
            SkullRight = 153,
            SkullDown = 154,
            SkullLeft = 155,
            SnakeUp = 156,
            SnakeRight = 159,
            SnakeDown = 158,
            SnakeLeft = 157,
            MobyUp = 160,
            MobyRight = 161,
            MobyDown = 162,
            MobyLeft = 163,
            Cybenex = 208
        }

        /// <summary>
        /// Only EMERALD is set explicitly, and each later member is one more than the one before.
        /// GREENSNAKE is 128 + 11 = 139, and SNAKEDOWN, the 49th member, is 176. These values
        /// overlap the Sprites codes 128–163 and Blocks codes such as GrassSquareLeft (176).
        /// </summary>
        public enum Type : int
        {
            EMERALD = 128,
            EMERALDSLEEP,
            EMERALD3,
            EMERALDCOMING,
            EMERALD4,
            EMERALD5,
            EMERALD2,
            EGG,
            EGGOPENED,
            HALEM,
            GREENSNAKEALERT,
            GREENSNAKE,
            GREENSNAKE2,
            GREENSNAKE2SLEEP,
            BLACKSNAKEALERT,
            BLACKSNAKESLEEP,
            BLACKSNAKEASLEEP,
            BLACKSNAKESWAKE,
            BLACKSNAKEAWAKE,
            SNAKEY2,
            SNAKEY2DOWN,
            SNAKEY2UP,
            GOLEM,
            GOLEMASLEEP,
            GOLEMSLEEP,
            GOLEMAWAKE,
            GOLEMWAKE,
            LOLODAZED,
            LOLOANGRY,
            LOLOSLEEPING,
            MEDU,
            MEDUASLEEP,
            MEDUAWAKE,
            MEDUSWAKE,
            MEDUSLEEP,
            MEDUAEYEOPEN,
            MEDUAEYECLOSED,
            MEDUAEYECLOSED2,
            MEDUEYEOPEN,
            MEDUEYECLOSED,
            MEDUEYECLOSED2,
            GOLDCHEST,
            GOLDCHEST2,
            GOLDCHEST3,
            GOLDCHEST4,
            GOLDCHEST5,
            REDCHEST,
            SNAKELEFT,
            SNAKEDOWN
        }

        /// <summary>
        /// Sixteen sound-effect numbers, 0 through 15 with no gaps.
        /// </summary>
        public enum SFX : int
        {
            Heart = 0,
            LeeperSleep = 1,
            NA = 2,
            BuiltBridge = 3,
            FailEnemySpawn = 4,
            MedusaShoots = 5,
            ClearedRoom = 6,
            BrokeRock = 7,
            GolSpits = 8,
            ShotEggAway = 9,
            PlayerDies = 10,
            ChestOpen = 11,
            ShotMagic = 12,
            GotMagic = 13,
            GotPower = 14,
            PasswordKey = 15
        }

        /// <summary>
        /// The values rise: 0, 5, 10, 55, 85.
        /// </summary>
        public enum LevelSets : int
        {
            Tutorial1 = 0,
            Tutorial2 = 5,
            Overworld = 10,
            Underwater = 55,
            Underworld = 85
        }

        /// <summary>
        /// Three graphics numbers. The tutorial uses one value for both of its LevelSets entries.
        /// </summary>
        public enum LevelGraphics : int
        {
            Overworld = 17,
            Underwater = 20,
            Tutorial = 24
        }

        /// <summary>
        /// Two values, 201 and 205, one for normal levels and one for underwater.
        /// </summary>
        public enum LalaPalette : int
        {
            Normal = 201,
            Underwater = 205
        }

        /// <summary>
        /// Three members share 132. Because .NET enums allow duplicate values, ToString or
        /// Enum.GetName on 132 may return any of Tutorial, Underwater or Underworld.
        /// </summary>
        public enum PaletteHB1 : int
        {
            Tutorial = 132,
            Underwater = 132,
            Overworld = 131,
            Underworld = 132
        }
        /// <summary>
        /// Every member is 132, so the value does not depend on the level set.
        /// </summary>
        public enum PaletteHB2 : int
        {
            Tutorial = 132,
            Underwater = 132,
            Overworld = 132,
            Underworld = 132
        }

        /// <summary>
        /// Each level set has its own value here, unlike the HB pair.
        /// </summary>
        public enum PaletteLB1 : int
        {
            Tutorial = 169,
            Underwater = 41,
            Overworld = 233,
            Underworld = 105
        }
        /// <summary>
        /// Only Tutorial keeps the same value as in PaletteLB1; the other three differ.
        /// </summary>
        public enum PaletteLB2 : int
        {
            Tutorial = 169,
            Underwater = 73,
            Overworld = 9,
            Underworld = 137
        }

        /// <summary>
        /// Eight consecutive codes, 213–220. GetBlock treats them all alike.
        /// </summary>
        public enum Spawn : int
        {
            Spawn0 = 213,
            Spawn1 = 214,
            Spawn2 = 215,
            Spawn3 = 216,
            Spawn4 = 217,
            Spawn5 = 218,
            Spawn6 = 219,
            Spawn7 = 220
        }

        /// <summary>
        /// Track numbers 0–23 with no gaps, plus Nothing.
        /// </summary>
        public enum Music : int
        {
            BossBattle = 0,
            UnWFinalDunEnt = 1,
            Dungeon = 2,
            Overworld = 3,
            Password = 4,
            FinishMusic = 5,
            Underwater = 6,
            EndingMusic = 7,
            OWDunEnt = 8,
            UWDunEnt = 9,
            Underworld = 10,
            UnWDunEnt = 11,
            DungeonReward = 12,
            Water = 13,
            LastBattle = 14,
            Birds = 15,
            RestartMusic = 16,
            QuitLevelMusic = 17,
            Tutorial = 18,
            Flames = 19,
            UnknownMusic = 20,
            LastBattle2 = 21,
            Rescued = 22,
            TheEnd = 23,
            /// <summary>
            /// 255 stands apart from the 0–23 run, so a loop over 0–23 does not include it.
            /// </summary>
            Nothing = 255
        }

    }
}

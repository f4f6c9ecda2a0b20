/*
 * Holds all 110 levels in memory as 240-cell grids and moves them between that form and the ROM
 * image behind RomHandler. LoadLevels reads each level's start from two pointer tables through
 * GetLevel, unpacks it with DecompressLevel into the shared Dec buffer and copies the result into
 * Levels. SaveLevels packs each grid with CompressLevel into the shared Com buffer, lays the
 * results end to end in three banks, and rewrites both the pointer tables and the banks.
 * PowerstoBottom and PowerstoRight move six cells per level between the stored layout and the
 * editing layout, and load, save, import and export wrap their work in them. Other methods edit,
 * count, navigate and export the grids held in Levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Adv3CybenexEditor
{
    /// <summary>
    /// All members are static, so the whole program shares one set of levels and buffers; Dec, Com
    /// and LevelSize are overwritten on every decompress or compress call.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Each entry is a grid of 16 columns by 15 rows, indexed y * 16 + x, and its position in
        /// the list is the index GetLevelID turns into a label.
        /// </summary>
        public static List<int[]> Levels = new List<int[]>(110); // contains all of the 110 levels
        /// <summary>
        /// DecompressLevel returns this same array on every call, so a caller must copy it before
        /// the next call, as LoadLevels does.
        /// </summary>
        private static int[] Dec = new int[240]; // used to decompress each level
        /// <summary>
        /// Only the first LevelSize entries are meaningful after a CompressLevel call.
        /// </summary>
        private static int[] Com = new int[240]; // used to compress each level
        /// <summary>
        /// Cleared and refilled by each SaveLevels call; GetLevel reads the ROM tables directly
        /// rather than these arrays.
        /// </summary>
        private static int[] LowLevelPointers = new int[110]; // contains each low byte of the 110 level pointers
        private static int[] HighLevelPointers = new int[110]; // contains each high byte of the 110 level pointers
        public static int CurrentLevel = 0; // contains the current visible level
        /// <summary>
        /// Set by CompressLevel to the number of bytes it put into Com; SaveLevels reads it right
        /// after each call to copy the bytes and advance its bank counters.
        /// </summary>
        private static int LevelSize = 0; // used to locate the beginning of the next level
        private static Stack<int[]> UndoBuffer = new Stack<int[]>();

        // Enemy Counter
        public static int Leepers = 0;
        public static int Rockys = 0;
        public static int Almas = 0;
        public static int Gols = 0;
        public static int Dons = 0;
        public static int Medusas = 0;
        public static int Skulls = 0;
        public static int Snakes = 0;
        public static int Mobys = 0;
        /// <summary>
        /// Sum of the nine counts above; all ten are refreshed only by CountEnemies.
        /// </summary>
        public static int TotalEnemies = 0;

        /// <summary>
        /// For each index, GetLevel gives the file offset and DecompressLevel fills Dec, and a
        /// fresh copy is appended so that no two entries share the Dec array. Finishing with
        /// PowerstoRight puts every level into the editing layout that the other methods work on.
        /// </summary>
        public static void LoadLevels()
        {
            Levels.Clear();
            for (int i = 0; i < 110; i++)
            {
                DecompressLevel(GetLevel(i)); // decompress each level of the game and save it to the Dec array
                int[] tempArray = new int[Dec.Length]; // array to move from Dec to Levels
                for (int i2 = 0; i2 < tempArray.Length; i2++)
                {
                    tempArray[i2] = Dec[i2]; //insert data into tempArray
                }

                Levels.Add(tempArray); // add level to list
            }
            PowerstoRight();
        }

        /// <summary>
        /// Scans every cell of all 110 levels and buckets values 128 to 163 in groups of four, one
        /// group per enemy kind; for example a cell holding 133 falls in 132–135 and counts as a
        /// Rocky. Other values are ignored. The counters are reset first, so repeated calls don't
        /// accumulate.
        /// </summary>
        public static void CountEnemies()
        {
            Leepers = 0;
            Rockys = 0;
            Almas = 0;
            Gols = 0;
            Dons = 0;
            Medusas = 0;
            Skulls = 0;
            Snakes = 0;
            Mobys = 0;
            TotalEnemies = 0;

            for (int i = 0; i < 110; i++)
            {
                for (int i1 = 0; i1 < Levels[i].Length; i1++)
                {
                    switch (Levels[i][i1])
                    {
                        case 128: case 129: case 130: case 131: //Leepers
                            Leepers++;
                            break;
                        case 132: case 133: case 134: case 135: //Rockys
                            Rockys++;
                            break;
                        case 136: case 137: case 138: case 139: //Almas
                            Almas++;
                            break;
                        case 140: case 141: case 142: case 143: //Gols
                            Gols++;
                            break;
                        case 144: case 145: case 146: case 147: //Dons
                            Dons++;
                            break;
                        case 148: case 149: case 150: case 151: //Medusas
                            Medusas++;
                            break;
                        case 152: case 153: case 154: case 155: //Skulls
                            Skulls++;
                            break;
                        case 156: case 157: case 158: case 159: //Snakes
                            Snakes++;
                            break;
                        case 160: case 161: case 162: case 163: //Mobys
                            Mobys++;
                            break;
                        default:
                            break;
                    }
                }
            }
            TotalEnemies = Leepers + Rockys + Almas + Gols + Dons + Medusas + Skulls + Snakes + Mobys;
        }

        /// <summary>
        /// Writes all levels back into the ROM image. Levels are switched to the stored layout,
        /// compressed one by one and packed end to end into three bank buffers: indexes 0–39 and
        /// 60–79 go to BankL, 40–59 to BankX and 80–109 to BankH. Each level's start address
        /// becomes a low/high pointer pair; then both pointer tables and all three whole banks are
        /// written through RomHandler.SetData, and the editing layout is restored.
        /// </summary>
        public static void SaveLevels()
        {
            int FirstAddress;
            // Capacity of the BankL region; BankX and BankH sizes are fixed below. The three
            // together total 9150 + 4559 + 7393 = 21102 bytes, which is the 0x526E shown in the
            // success message.
            const int SaveLimit = 9150;
            int[] BankL = new int[SaveLimit];
            int[] BankX = new int[4559];
            int[] BankH = new int[7393];
            int CountL = 0, CountX = 0, CountH = 0, WrittenL = 0, WrittenX = 0, WrittenH = 0;

            // Compression must see the stored layout, the same one DecompressLevel produced on
            // load; both exit paths below call PowerstoRight to undo this.
            PowerstoBottom();
            // Bytes left over after the last level in each bank stay 0xFF, since the whole bank
            // buffer is written out.
            for (int i = 0; i < BankL.Length; i++)
            {
                BankL[i] = 0xFF; // Empty space
            }

            for (int i = 0; i < BankX.Length; i++)
            {
                BankX[i] = 0xFF; // Empty space
            }

            for (int i = 0; i < BankH.Length; i++)
            {
                BankH[i] = 0xFF; // Empty space
            }

            // Every entry is set again in the loop below before the tables are written.
            for (int i = 0; i < LowLevelPointers.Length; i++)
            {
                LowLevelPointers[i] = 0;
                HighLevelPointers[i] = 0;
            }

            for (int i = 0; i < 110; i++) // compress all of the 110 levels and store them in the banks
            {
                // Fills Com and sets LevelSize; the space check, the copy and the pointer math
                // below all depend on these values from this call.
                CompressLevel(Levels[i]); // compress each level using the data in the Levels array.

                // a level that does not fit in what is left of its bank stops the save before the ROM is changed
                int FreeSpace = ((i < 40) || ((i >= 60) && (i < 80))) ? BankL.Length - CountL : (i < 60) ? BankX.Length - CountX : BankH.Length - CountH;
                // FreeSpace uses the same index ranges as the copy branches below, so the check
                // tests the bank the level is about to go into. Returning here leaves RomHandler
                // untouched because no SetData call has happened yet.
                if (LevelSize > FreeSpace)
                {
                    // Undoes PowerstoBottom from the start so the editor keeps its layout after a
                    // failed save.
                    PowerstoRight();
                    Main.SetStatus(Color.Red, string.Format("ROM not saved! Level {0} does not fit in its bank.", GetLevelID(i)));
                    return;
                }

                // Copies the compressed bytes to the bank at its current count; each Written
                // counter ends up equal to the sum of LevelSize for its bank.
                for (int i2 = 0; i2 < LevelSize; i2++)
                {
                    if ((i < 40) || ((i >= 60) && (i < 80)))
                    {
                        BankL[CountL + i2] = Com[i2];
                        WrittenL++;
                    }
                    else if ((i >= 40) && (i < 60))
                    {
                        BankX[CountX + i2] = Com[i2];
                        WrittenX++;
                    }
                    else
                    {
                        BankH[CountH + i2] = Com[i2];
                        WrittenH++;
                    }
                }

                // Pointers store FirstAddress - 0x10 split into two bytes. GetLevel adds 0x10 back
                // to the low byte without masking, so when the low byte is 0xF0 or more the carry
                // is taken out of the high byte here. Example for level 0: 0x5C42 - 0x10 = 0x5C32
                // gives low 0x32, and (0x32 + 0x10) >> 8 is 0, so high is 0x5C + 0x40 = 0x9C;
                // GetLevel then computes ((0x9C - 0x40) << 8) + 0x32 + 0x10 = 0x5C42.
                if (i == 0)
                {
                    FirstAddress = 0x5C42;
                    LowLevelPointers[i] = (FirstAddress - 0x10) & 0xFF;
                    // Addition binds tighter than >>, so the last term is (low + 0x10) >> 8, which
                    // is 1 only when low is 0xF0 or more.
                    HighLevelPointers[i] = ((FirstAddress >>8) + 0x40) - (((FirstAddress - 0x10) & 0xFF)+0x10 >> 8);
                    CountL = CountL + LevelSize;
                }
                else if ((i < 40) || ((i >= 60) && (i < 80)))
                {
                    // BankL levels follow one another from 0x5C42. Example with a carry: at 0x5D05
                    // the low byte is 0xF5 and (0xF5 + 0x10) >> 8 is 1, so high is 0x5D + 0x40 - 1
                    // = 0x9C, and GetLevel gives 0x5C00 + 0xF5 + 0x10 = 0x5D05.
                    FirstAddress = CountL+0x5C42;
                    LowLevelPointers[i] = (FirstAddress - 0x10) & 0xFF;
                    HighLevelPointers[i] = ((FirstAddress >> 8) + 0x40) - (((FirstAddress - 0x10) & 0xFF) + 0x10 >> 8);
                    CountL = CountL + LevelSize;
                }
                else if ((i >= 40)&&(i < 60))
                {
                    // BankX pointers carry no 0x40 offset, matching the branch in GetLevel for
                    // indexes 40–59, which doesn't subtract it.
                    FirstAddress = CountX+0xAE31;
                    LowLevelPointers[i] = (FirstAddress - 0x10) & 0xFF;
                    HighLevelPointers[i] = ((FirstAddress >> 8) - (((FirstAddress - 0x10) & 0xFF) + 0x10 >> 8));
                    CountX = CountX + LevelSize;
                }
                else
                {
                    // BankH addresses lie above 0xFFFF, so the high byte is masked to 8 bits and
                    // GetLevel adds 0x10000 back. Example: 0x1A31F gives low 0x1A30F & 0xFF = 0x0F
                    // and high 0x1A3 & 0xFF = 0xA3; reading back gives 0x10000 + 0xA300 + 0x0F +
                    // 0x10 = 0x1A31F.
                    FirstAddress = CountH+0x1A31F;
                    LowLevelPointers[i] = (FirstAddress - 0x10) & 0xFF;
                    HighLevelPointers[i] = ((FirstAddress >> 8) - (((FirstAddress - 0x10) & 0xFF) + 0x10 >> 8)) &0xFF;
                    CountH = CountH + LevelSize;
                }
            }

            // Save the level pointers
            for (int i = 0; i < 110; i++)
            {
                // ROMType selects which pair of table offsets is used, the same pairs GetLevel
                // reads from; in each pair the high-byte table starts 0x6E (110) bytes after the
                // low-byte table.
                if (RomHandler.ROMType == 0)
                {
                    RomHandler.SetData(0x1EDC6 + i, LowLevelPointers[i]); // Low byte
                    RomHandler.SetData(0x1EE34 + i, HighLevelPointers[i]); // High byte
                }
                else
                {
                    RomHandler.SetData(0x1EC6C + i, LowLevelPointers[i]); // Low byte
                    RomHandler.SetData(0x1ECDA + i, HighLevelPointers[i]); // High byte
                }
            }

            // Save the levels
            for (int i = 0; i < BankL.Length; i++)
            {
                // Whole buffers are written, including the 0xFF padding, so any bytes left from
                // earlier data in each region are overwritten.
                RomHandler.SetData(0x5C42 + i, BankL[i]);
            }

            for (int i = 0; i < BankX.Length; i++)
            {
                RomHandler.SetData(0xAE31 + i, BankX[i]);
            }

            for (int i = 0; i < BankH.Length; i++)
            {
                RomHandler.SetData(0x1A31F + i, BankH[i]);
            }
            Main.SetStatus(Color.Red, string.Format("ROM saved! {0}/{1} bytes written.",(WrittenL + WrittenX + WrittenH), 0x526E));
            PowerstoRight();
        }

        /// <summary>
        /// Maps a list index to its level label: 0–9 give A-1 to B-5 and 10–109 give numbered
        /// labels. Any other index returns CurrentLevel as text, not the index passed in. The
        /// labels also serve as export file names.
        /// </summary>
        public static string GetLevelID(int i)
        {
            switch (i)
            {
                case 0:			return "A-1";
                case 1:			return "A-2";
                case 2:			return "A-3";
                case 3:			return "A-4";
                case 4:			return "A-5";
                case 5:			return "B-1";
                case 6:			return "B-2";
                case 7:			return "B-3";
                case 8:			return "B-4";
                case 9:			return "B-5";
                case 10:		return "1-1";
                case 11:		return "1-2";
                case 12:		return "1-3";
                case 13:		return "1-4";
                case 14:		return "1-5";
                case 15:		return "2-1";
                case 16:		return "2-2";
                case 17:		return "2-3";
                case 18:		return "2-4";
                case 19:		return "2-5";
                case 20:		return "3-1";
                case 21:		return "3-2";
                case 22:		return "3-3";
                case 23:		return "3-4";
                case 24:		return "3-5";
                case 25:		return "3-6";
                case 26:		return "3-7";
                case 27:		return "3-8";
                case 28:		return "3-9";
                case 29:		return "3-10";
                case 30:		return "4-1";
                case 31:		return "4-2";
                case 32:		return "4-3";
                case 33:		return "4-4";
                case 34:		return "4-5";
                case 35:		return "5-1";
                case 36:		return "5-2";
                case 37:		return "5-3";
                case 38:		return "5-4";
                case 39:		return "5-5";
                case 40:		return "6-1";
                case 41:		return "6-2";
                case 42:		return "6-3";
                case 43:		return "6-4";
                case 44:		return "6-5";
                case 45:		return "7-1";
                case 46:		return "7-2";
                case 47:		return "7-3";
                case 48:		return "7-4";
                case 49:		return "7-5";
                case 50:		return "8-1";
                case 51:		return "8-2";
                case 52:		return "8-3";
                case 53:		return "8-4";
                case 54:		return "8-5";
                case 55:		return "9-1";
                case 56:		return "9-2";
                case 57:		return "9-3";
                case 58:		return "9-4";
                case 59:		return "9-5";
                case 60:		return "10-1";
                case 61:		return "10-2";
                case 62:		return "10-3";
                case 63:		return "10-4";
                case 64:		return "10-5";
                case 65:		return "11-1";
                case 66:		return "11-2";
                case 67:		return "11-3";
                case 68:		return "11-4";
                case 69:		return "11-5";
                case 70:		return "12-1";
                case 71:		return "12-2";
                case 72:		return "12-3";
                case 73:		return "12-4";
                case 74:		return "12-5";
                case 75:		return "13-1";
                case 76:		return "13-2";
                case 77:		return "13-3";
                case 78:		return "13-4";
                case 79:		return "13-5";
                case 80:		return "13-6";
                case 81:		return "13-7";
                case 82:		return "13-8";
                case 83:		return "13-9";
                case 84:		return "13-10";
                case 85:		return "14-1";
                case 86:		return "14-2";
                case 87:		return "14-3";
                case 88:		return "14-4";
                case 89:		return "14-5";
                case 90:		return "15-1";
                case 91:		return "15-2";
                case 92:		return "15-3";
                case 93:		return "15-4";
                case 94:		return "15-5";
                case 95:		return "16-1";
                case 96:		return "16-2";
                case 97:		return "16-3";
                case 98:		return "16-4";
                case 99:		return "16-5";
                case 100:		return "17-1";
                case 101:		return "17-2";
                case 102:		return "17-3";
                case 103:		return "17-4";
                case 104:		return "17-5";
                case 105:		return "17-6";
                case 106:		return "17-7";
                case 107:		return "17-8";
                case 108:		return "17-9";
                case 109:		return "17-10";
                default:		return (CurrentLevel.ToString());
            }
        }

        /// <summary>
        /// Inverse of GetLevelID for the plain labels. It also accepts five labels with a section
        /// name in parentheses, each mapping to the first level of a section. Any unknown string
        /// returns 0, the same result as A-1.
        /// </summary>
        public static int GetLevelNumber(string id)
        {
            switch(id){
                case "A-1 (Tutorial 1)"  :       return(0);
                case "B-1 (Tutorial 2)" :        return(5);
                case "1-1 (Overworld)"  :        return(10);
                case "9-1 (Underwater)" :        return(55);
                case "14-1 (Underworld)":        return(85);
                case "A-1":			return 0;
                case "A-2":			return 1;
                case "A-3":			return 2;
                case "A-4":			return 3;
                case "A-5":			return 4;
                case "B-1":			return 5;
                case "B-2":			return 6;
                case "B-3":			return 7;
                case "B-4":			return 8;
                case "B-5":			return 9;
                case "1-1":			return 10;
                case "1-2":			return 11;
                case "1-3":			return 12;
                case "1-4":			return 13;
                case "1-5":			return 14;
                case "2-1":			return 15;
                case "2-2":			return 16;
                case "2-3":			return 17;
                case "2-4":			return 18;
                case "2-5":			return 19;
                case "3-1":			return 20;
                case "3-2":			return 21;
                case "3-3":			return 22;
                case "3-4":			return 23;
                case "3-5":			return 24;
                case "3-6":			return 25;
                case "3-7":			return 26;
                case "3-8":			return 27;
                case "3-9":			return 28;
                case "3-10":		 return 29;
                case "4-1":			return 30;
                case "4-2":			return 31;
                case "4-3":			return 32;
                case "4-4":			return 33;
                case "4-5":			return 34;
                case "5-1":			return 35;
                case "5-2":			return 36;
                case "5-3":			return 37;
                case "5-4":			return 38;
                case "5-5":			return 39;
                case "6-1":			return 40;
                case "6-2":			return 41;
                case "6-3":			return 42;
                case "6-4":			return 43;
                case "6-5":			return 44;
                case "7-1":			return 45;
                case "7-2":			return 46;
                case "7-3":			return 47;
                case "7-4":			return 48;
                case "7-5":			return 49;
                case "8-1":			return 50;
                case "8-2":			return 51;
                case "8-3":			return 52;
                case "8-4":			return 53;
                case "8-5":			return 54;
                case "9-1":			return 55;
                case "9-2":			return 56;
                case "9-3":			return 57;
                case "9-4":			return 58;
                case "9-5":			return 59;
                case "10-1":		 return 60;
                case "10-2":		 return 61;
                case "10-3":		 return 62;
                case "10-4":		 return 63;
                case "10-5":		 return 64;
                case "11-1":		 return 65;
                case "11-2":		 return 66;
                case "11-3":		 return 67;
                case "11-4":		 return 68;
                case "11-5":		 return 69;
                case "12-1":		 return 70;
                case "12-2":		 return 71;
                case "12-3":		 return 72;
                case "12-4":		 return 73;
                case "12-5":		 return 74;
                case "13-1":		 return 75;
                case "13-2":		 return 76;
                case "13-3":		 return 77;
                case "13-4":		 return 78;
                case "13-5":		 return 79;
                case "13-6":		 return 80;
                case "13-7":		 return 81;
                case "13-8":		 return 82;
                case "13-9":		 return 83;
                case "13-10":	 return 84;
                case "14-1":		 return 85;
                case "14-2":		 return 86;
                case "14-3":		 return 87;
                case "14-4":		 return 88;
                case "14-5":		 return 89;
                case "15-1":		 return 90;
                case "15-2":		 return 91;
                case "15-3":		 return 92;
                case "15-4":		 return 93;
                case "15-5":		 return 94;
                case "16-1":		 return 95;
                case "16-2":		 return 96;
                case "16-3":		 return 97;
                case "16-4":		 return 98;
                case "16-5":		 return 99;
                case "17-1":		 return 100;
                case "17-2":		 return 101;
                case "17-3":		 return 102;
                case "17-4":		 return 103;
                case "17-5":		 return 104;
                case "17-6":		 return 105;
                case "17-7":		 return 106;
                case "17-8":		 return 107;
                case "17-9":		 return 108;
                case "17-10":		 return 109;
                default:			                 return(0);
            }
        }

        /// <summary>
        /// Returns the ROM file offset where a level's compressed data starts, rebuilt from its low
        /// and high pointer bytes as the reverse of the pointer math in SaveLevels. The index
        /// ranges select the same three banks: 0–39 and 60–79 remove a 0x40 offset from the high
        /// byte, 40–59 take it as is, and 80–109 add 0x10000. The low byte gets 0x10 added without
        /// masking, so a sum of 0x100 or more carries into the result.
        /// </summary>
        public static int GetLevel(int i)
        {
            int upperAddress, lowerAddress;

            if ((i < 40) || ((i >= 60) && (i < 80)))
            {
                if (RomHandler.ROMType == 0)
                {
                    upperAddress = ((RomHandler.GetData(0x1EE34+i)-0x40)<<8)&0xFF00;
                    lowerAddress = RomHandler.GetData(0x1EDC6+i)+0x10;
                }
                else
                {
                    upperAddress = ((RomHandler.GetData(0x1ECDA + i) - 0x40) << 8) & 0xFF00;
                    lowerAddress = RomHandler.GetData(0x1EC6C + i) + 0x10;
                }
                    
            }
            else if ((i >= 40) && (i < 60))
            {
                if (RomHandler.ROMType == 0)
                {
                    upperAddress = (RomHandler.GetData(0x1EE34 + i) << 8) & 0xFF00;
                    lowerAddress = RomHandler.GetData(0x1EDC6 + i) + 0x10;
                }
                else
                {
                    upperAddress = (RomHandler.GetData(0x1ECDA + i) << 8) & 0xFF00;
                    lowerAddress = RomHandler.GetData(0x1EC6C + i) + 0x10;
                }
            }
            else
            {
                if (RomHandler.ROMType == 0)
                {
                    upperAddress = 0x10000+((RomHandler.GetData(0x1EE34 + i) << 8) & 0xFF00);
                    lowerAddress = RomHandler.GetData(0x1EDC6 + i) + 0x10;
                }
                else
                {
                    upperAddress = 0x10000 + ((RomHandler.GetData(0x1ECDA + i) << 8) & 0xFF00);
                    lowerAddress = RomHandler.GetData(0x1EC6C + i) + 0x10;
                }
            }

            return upperAddress + lowerAddress;
        }

        /// <summary>
        /// Writes one cell directly; level must be 0–109 and index 0–239, or the list or array
        /// indexer throws.
        /// </summary>
        public static void SetLevelData(int level, int index, int value)
        {
            Levels[level][index] = value;
        }

        /// <summary>
        /// Exchanges the contents of two levels cell by cell instead of swapping list entries, so
        /// each list slot keeps its own array object. Both levels are copied to temporary arrays
        /// before either is overwritten, so passing the same index twice leaves it unchanged. Does
        /// nothing when no ROM is loaded.
        /// </summary>
        public static void SwapLevels(int firstlevel, int secondlevel)
        {
            if (Main.RomLoaded)
            {
                int[] tempArray1 = new int[240]; // copy of the first level
                int[] tempArray2 = new int[240]; // copy of the second level
                for (int i2 = 0; i2 < 240; i2++)
                {
                    tempArray1[i2] = Levels[firstlevel][i2]; //insert data into tempArray
                    tempArray2[i2] = Levels[secondlevel][i2]; //insert data into tempArray
                }
                for (int i2 = 0; i2 < Levels[firstlevel].Length; i2++)
                {
                    Levels[firstlevel][i2] = tempArray2[i2];
                }
                for (int i2 = 0; i2 < Levels[secondlevel].Length; i2++)
                {
                    Levels[secondlevel][i2] = tempArray1[i2];
                }
            }
        }

        /// <summary>
        /// Wraps from 109 back to 0; PreviousLevel below wraps from 0 to 109.
        /// </summary>
        public static void NextLevel()
        {
            if (CurrentLevel < 109)
            {
                CurrentLevel++;
            }
            else
            {
                CurrentLevel = 0;
            }
        }

        public static void PreviousLevel()
        {
            if (CurrentLevel > 0)
            {
                CurrentLevel--;
            }
            else
            {
                CurrentLevel = 109;
            }
        }

        /// <summary>
        /// Replaces the current level with the bytes of a file that must be exactly 240 bytes long,
        /// one byte per cell in the stored layout, the same form ExportAllLevels writes. Any other
        /// length leaves the level unchanged and only sets the failure status.
        /// </summary>
        public static void ImportLevel(LevelDisplay LevelDisplay, string File)
        {
            if (Main.RomLoaded)
            {
                FileStream fs = new FileStream(File, FileMode.Open, FileAccess.Read);
                if (fs.Length == 240)
                {
                    // The file holds the six moved cells at 224–229, so all levels are switched to
                    // the stored layout before copying and back afterwards; the other levels come
                    // out as they were.
                    PowerstoBottom();
                    byte[] Data = new Byte[fs.Length];
                    fs.Read(Data, 0, (int)fs.Length);
                    for (int i = 0; i < 240; i++)
                    {
                        Levels[CurrentLevel][i] = Data[i];
                    }
                    PowerstoRight();
                    LevelDisplay.Render();
                    Main.ProgramStatus.ForeColor = Color.Red;
                    Main.ProgramStatus.Text = "Level Imported!";
                }
                else
                {
                    Main.ProgramStatus.ForeColor = Color.Red;
                    Main.ProgramStatus.Text = "Level not Imported!";
                }
                fs.Close();
            }
        }

        /// <summary>
        /// Writes each level as a 240-byte file named after GetLevelID into the AdvCybenexLevels
        /// folder under the working directory, creating the folder if needed. Levels are written in
        /// the stored layout, so ImportLevel can read the files back.
        /// </summary>
        public static void ExportAllLevels(ProgressBar Progress)
        {
            if (Main.RomLoaded)
            {
                if (!Directory.Exists("AdvCybenexLevels"))
                {
                    Directory.CreateDirectory("AdvCybenexLevels");
                }

                PowerstoBottom();
                for (int i = 0; i < 110; i++)
                {
                    byte[] Data = new Byte[Levels[i].Length];
                    for (int i1 = 0; i1 < Data.Length; i1++)
                    {
                        // The cast keeps only the low 8 bits of each cell.
                        Data[i1] = (Byte)Levels[i][i1];
                    }
                    
                    FileStream FS = new FileStream(Path.Combine("AdvCybenexLevels", GetLevelID(i) + ".bin"), FileMode.Create, FileAccess.Write);
                    FS.Write(Data, 0, Data.Length);
                    FS.Close();
                    // Setting a ProgressBar Value above its Maximum throws; the empty catch
                    // ignores that so the export goes on. The bar is reset to 0 once all files are
                    // written.
                    try
                    {
                        Progress.Value += 1;
                    }
                    catch
                    {
                    }
                }
                Progress.Value = 0;

                PowerstoRight();
            }
        }

        /// <summary>
        /// Saves an image of every level: for each index it sets CurrentLevel, calls Render, copies
        /// the control into the given bitmap and saves it in the working directory as the level
        /// label plus .bmp. The caller's CurrentLevel is saved first and restored at the end with a
        /// final Render. The one bitmap is reused, so all images share its size.
        /// </summary>
        public static void ExportLevelToBitmap(LevelDisplay LevelDisplay, Bitmap Level)
        {
            int Current = CurrentLevel;
            for (int i = 0; i < 110; i++)
            {
                CurrentLevel = i;
                LevelDisplay.Render();
                LevelDisplay.DrawToBitmap(Level, new Rectangle(0, 0, Level.Width, Level.Height));
                Level.Save(GetLevelID(i) + ".bmp");
            }
            CurrentLevel = Current;
            LevelDisplay.Render();
        }

        /// <summary>
        /// Moves six cells of every level from the stored layout to the editing layout: 224–225 go
        /// to 158–159, 226–227 to 174–175 and 228–229 to 190–191, and each source cell is set to 0.
        /// In grid terms, row 14 columns 0–5 move to columns 14–15 of rows 9, 10 and 11. Calls must
        /// alternate with PowerstoBottom; running this twice in a row copies the zeros back and
        /// loses the six values.
        /// </summary>
        public static void PowerstoRight()
        {
            for (int i = 0; i < 110; i++)
            {
                for (int i1 = 0; i1 < Levels[i].Length; i1++)
                {
                    // The switch acts at only three indexes, so each level gets exactly three pair
                    // moves.
                    switch (i1)
                    {
                        case 158:
                            Levels[i][i1] = Levels[i][224];
                            Levels[i][224] = 0;
                            Levels[i][i1 + 1] = Levels[i][225];
                            Levels[i][225] = 0;
                            break;
                        case 174:
                            Levels[i][i1] = Levels[i][226];
                            Levels[i][226] = 0;
                            Levels[i][i1 + 1] = Levels[i][227];
                            Levels[i][227] = 0;
                            break;
                        case 190:
                            Levels[i][i1] = Levels[i][228];
                            Levels[i][228] = 0;
                            Levels[i][i1 + 1] = Levels[i][229];
                            Levels[i][229] = 0;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of PowerstoRight: moves 158–159, 174–175 and 190–191 into 224–229 and zeroes the
        /// sources. SaveLevels, ImportLevel and ExportAllLevels call it before working with data in
        /// the stored layout.
        /// </summary>
        public static void PowerstoBottom()
        {
            for (int i = 0; i < 110; i++)
            {
                for (int i1 = 0; i1 < Levels[i].Length; i1++)
                {
                    switch (i1)
                    {
                        case 224:
                            Levels[i][i1] = Levels[i][158];
                            Levels[i][158] = 0;
                            Levels[i][i1 + 1] = Levels[i][159];
                            Levels[i][159] = 0;
                            break;
                        case 226:
                            Levels[i][i1] = Levels[i][174];
                            Levels[i][174] = 0;
                            Levels[i][i1 + 1] = Levels[i][175];
                            Levels[i][175] = 0;
                            break;
                        case 228:
                            Levels[i][i1] = Levels[i][190];
                            Levels[i][190] = 0;
                            Levels[i][i1 + 1] = Levels[i][191];
                            Levels[i][191] = 0;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the current level with a template from Terrain chosen by GBSize and type; any
        /// type other than Water, Lava, Rock or Tree reaches the default branch and uses the floor
        /// template. Each template is read at every index of the level, so it must hold at least
        /// 240 values.
        /// </summary>
        public static void ClearLevel(bool GBSize, string type)
        {
            for (int i = 0; i < Levels[CurrentLevel].Length; i++)
            {
                if (GBSize)
                {
                    switch (type)
                    {
                        case "Floor":
                        default:
                            Levels[CurrentLevel][i] = Terrain.CleanLevelSmall[i];
                            break;
                        case "Water":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelSmallWater[i];
                            break;
                        case "Lava":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelSmallLava[i];
                            break;
                        case "Rock":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelSmallRock[i];
                            break;
                        case "Tree":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelSmallTree[i];
                            break;
                    }
                }
                else
                {
                    switch (type)
                    {
                        case "Floor":
                        default:
                            Levels[CurrentLevel][i] = Terrain.CleanLevelLargeFloor[i];
                            break;
                        case "Water":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelLargeWater[i];
                            break;
                        case "Lava":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelLargeLava[i];
                            break;
                        case "Rock":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelLargeRock[i];
                            break;
                        case "Tree":
                            Levels[CurrentLevel][i] = Terrain.CleanLevelLargeTree[i];
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same template choice as ClearLevel, applied to all 110 levels.
        /// </summary>
        public static void ClearAllLevels(bool GBSize, string type)
        {
            for (int l = 0; l < 110; l++)
            {
                for (int i = 0; i < Levels[l].Length; i++)
                {
                    if (GBSize)
                    {
                        switch (type)
                        {
                            case "Floor":
                            default:
                                Levels[l][i] = Terrain.CleanLevelSmall[i];
                                break;
                            case "Water":
                                Levels[l][i] = Terrain.CleanLevelSmallWater[i];
                                break;
                            case "Lava":
                                Levels[l][i] = Terrain.CleanLevelSmallLava[i];
                                break;
                            case "Rock":
                                Levels[l][i] = Terrain.CleanLevelSmallRock[i];
                                break;
                            case "Tree":
                                Levels[l][i] = Terrain.CleanLevelSmallTree[i];
                                break;
                        }
                    }
                    else
                    {
                        switch (type)
                        {
                            case "Floor":
                            default:
                                Levels[l][i] = Terrain.CleanLevelLargeFloor[i];
                                break;
                            case "Water":
                                Levels[l][i] = Terrain.CleanLevelLargeWater[i];
                                break;
                            case "Lava":
                                Levels[l][i] = Terrain.CleanLevelLargeLava[i];
                                break;
                            case "Rock":
                                Levels[l][i] = Terrain.CleanLevelLargeRock[i];
                                break;
                            case "Tree":
                                Levels[l][i] = Terrain.CleanLevelLargeTree[i];
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unpacks one level starting at file offset firstAddress into Dec and returns Dec. Rows
        /// are read from 14 down to 0, 16 cells each, with three kinds of code: a byte below 0xF0
        /// is one cell, 0xF0–0xFE mark cells that copy the cell below, and 0xFF is followed by a
        /// count and a value for a run. The data has no length field; reading stops once row 0 is
        /// complete.
        /// </summary>
        public static int[] DecompressLevel(int firstAddress)
        {
            // Clearing first leaves any cell that no code reaches at 0.
            for (int i = 0; i < 240; i++)
            {
                Dec[i] = 0x00;
            }

            int read = 0x00, x, y;
            for (y = 14; y >= 0; y--)
            {
                for (x = 0x00; x <= 0xF; x++)
                {
                    if (RomHandler.GetData(firstAddress + read) < 0xF0)
                    {
                        Dec[(y * 16) + x] = RomHandler.GetData(firstAddress + read);
                    }

                    // A code b in 0xF0–0xFE covers b - 0xEF + 1 cells and fills them with 0xFF as
                    // a placeholder for the second pass. Example: 0xF2 at x = 3 gives count 3,
                    // marks cells 3–6, and x becomes 6, so the loop's x++ resumes at 7.
                    if (RomHandler.GetData(firstAddress + read) >= 0xF0 && RomHandler.GetData(firstAddress + read) < 0xFF)
                    {
                        int runCount = ((RomHandler.GetData(firstAddress + read) - 0xEF) + x);

                        for (; runCount >= x; runCount--)
                        {
                            Dec[(y * 16) + runCount] = 0xFF;
                        }
                        x += (RomHandler.GetData(firstAddress + read) - 0xEF);
                    }

                    // Run: the next byte n and the value v after it fill n + 2 cells with v.
                    // Example: FF 02 05 at x = 0 fills cells 0–3 with 5, x ends at 3 before the
                    // loop's x++, and read moves past all three bytes.
                    if (RomHandler.GetData(firstAddress + read) == 0xFF)
                    {
                        read = read + 1;
                        int runCount = ((RomHandler.GetData(firstAddress + read) + 1) + x);

                        for (; runCount >= x; runCount--)
                        {
                            Dec[(y * 16) + runCount] = RomHandler.GetData(firstAddress + read + 1);
                        }
                        x = (x + (RomHandler.GetData(firstAddress + read) + 1));
                        read = read + 1;
                    }

                    // Every code uses at least this one byte; the two extra bytes of a run are
                    // added above.
                    read = read + 1;
                }
            }

            // Second pass turns each 0xFF placeholder into a copy of the cell one row below. Rows
            // go from 14 down to 0, so the row below is already resolved when it is copied; row 14
            // has nothing below, and its placeholders become 0. A cell set to 0xFF by a run is
            // resolved the same way.
            for (y = 14; y >= 0; y--)
            {
                for (x = 0x00; x <= 0xF; x++)
                {
                    if (Dec[(y * 16) + x] == 0xFF)
                    {
                        if (y < 14)
                        {
                            Dec[(y * 16) + (x)] = Dec[((y + 1) * 16) + x];
                        }
                        else
                        {
                            Dec[(y * 16) + x] = 0;
                        }
                    }
                }
            }
            return Dec;
        }

        /// <summary>
        /// Packs a 240-cell grid into Com in the format DecompressLevel reads, sets LevelSize to
        /// the byte count and returns Com. Rows go from 14 down to 0; at each column x it measures
        /// how many cells match the row below (row 14 compares with 0) and how many repeat the
        /// value at x, then emits whichever code scores higher.
        /// </summary>
        public static int[] CompressLevel(int[] DecompressedData)
        {
            int x, y;
            LevelSize = 0;

            for (int i = 0; i < Com.Length; i++)
            {
                Com[i] = 0x00;
            }

            for (y = 14; y >= 0; y--)
            {
                for (x = 0x00; x <= 0xF; )
                {
                    // single stays 0, so it acts as the threshold: a literal is chosen unless one
                    // of the other codes scores above 0.
                    int single = 0, rle = 0, row = 0, col = 0;

                    if (y < 14)
                    {
                        for (col = x; col < 16 && DecompressedData[y * 16 + col] == DecompressedData[(y + 1) * 16 + col]; ++col)
                            ;
                    }
                    else
                    {
                        for (col = x; col < 16 && DecompressedData[y * 16 + col] == 0; ++col)
                            ;
                    }

                    // row is the copy-from-below length minus 1. A match of L cells gives row = L
                    // - 1, so only matches of 2 or more cells beat a literal.
                    row = col - (x + 1);

                    for (col = x; col + 1 < 16 && DecompressedData[y * 16 + col] == DecompressedData[y * 16 + col + 1]; ++col)
                        ;

                    // col ends at the last cell equal to its right neighbour, so cells x through
                    // col, rle + 3 of them, share one value, and a run is chosen only for 4 or
                    // more cells.
                    rle = col - (x + 2);

                    // Ties favour the literal. Since cells x through col all share one value,
                    // writing the cell at col stores the value at x.
                    if (single >= row && single >= rle)
                    {
                        Com[LevelSize++] = DecompressedData[y * 16 + col];
                        ++x;
                    }
                    else
                    {
                        // Ties between row and rle favour the copy code. Example: a match of 5
                        // cells gives row = 4 and code 3 | 0xF0 = 0xF3, which DecompressLevel
                        // reads as 4 + 1 = 5 cells, and x advances by 5.
                        if (row >= single && row >= rle)
                        {
                            col = row - 1 | 0xF0;
                            if (col != 0xFF)
                            {
                                Com[LevelSize++] = col;
                                x += row + 1;
                                continue;
                            }
                        }

                        // A run of rle + 3 cells becomes three bytes: 0xFF, rle + 1 and the value.
                        // Example: four 5s at columns 0–3 give rle = 1 and the bytes FF 02 05,
                        // which DecompressLevel expands back to four cells.
                        if (rle >= single && rle >= row)
                        {
                            Com[LevelSize++] = 0xFF;
                            Com[LevelSize++] = rle + 1;
                            Com[LevelSize++] = DecompressedData[y * 16 + col];
                            x += rle + 3;
                        }
                    }
                }
            }

            return Com;
        }
    }
}

using System.IO;

namespace Adv3CybenexEditor
{
    public static class RomHandler
    {
        private static byte[] Data = new byte[0]; // contains the whole ROM, the 16-byte iNES header included
        private static string RomFile; // the ROM file that was opened
        public static int ROMType = 0; // 0 or 1, the revision of the ROM

        public static bool LoadRom(string FileName)
        {
            byte[] Rom = File.ReadAllBytes(FileName);

            // Both pointer tables must fit in the file
            if (Rom.Length < 0x1EE34 + 110)
            {
                return false;
            }

            // Level A-1 is stored at 0x5C42: low byte 0x32, high byte 0x9C in the table of the revision
            if (Rom[0x1EDC6] == 0x32 && Rom[0x1EE34] == 0x9C)
            {
                ROMType = 0;
            }
            else if (Rom[0x1EC6C] == 0x32 && Rom[0x1ECDA] == 0x9C)
            {
                ROMType = 1;
            }
            else
            {
                return false;
            }

            Data = Rom;
            RomFile = FileName;
            return true;
        }

        public static void SaveRom()
        {
            File.WriteAllBytes(RomFile, Data);
        }

        public static int GetData(int Address)
        {
            return Data[Address];
        }

        public static void SetData(int Address, int Value)
        {
            Data[Address] = (byte)Value;
        }
    }
}

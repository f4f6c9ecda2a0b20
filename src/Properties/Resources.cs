// Stands in for the designer's Resources.resx: the three tilesets are the PNGs in
// Resources/, embedded in the assembly. The art is missing, so each is a blank
// placeholder of one flat colour (640x256, 20x8 tiles of 32 px).
using System.Drawing;

namespace Adv3CybenexEditor.Properties
{
    internal static class Resources
    {
        internal static Bitmap CybenexTileset
        {
            get { return new Bitmap(typeof(Resources), "CybenexTileset.png"); }
        }

        internal static Bitmap CybenexTileset2
        {
            get { return new Bitmap(typeof(Resources), "CybenexTileset2.png"); }
        }

        internal static Bitmap CybenexTileset3
        {
            get { return new Bitmap(typeof(Resources), "CybenexTileset3.png"); }
        }
    }
}

/*
 * Renders a fixed string as outlined text onto an off-screen bitmap that OnPaint copies to the
 * screen, so DrawStringGFX must run before the text can appear.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Adv3CybenexEditor
{
    public class TextDisplay : PictureBox
    {
        private Bitmap FirstLayer;
        private Graphics FirstDraw;
        private string TheText;
        private int TextSize = 8;

        public TextDisplay(string t)
        {
            TheText = t;
            this.Height = 16;
            // Allows 8 pixels per character, e.g. "ABC" gives 24; an empty string gives width 0,
            // which makes the Bitmap constructor throw.
            this.Width = TheText.Length * TextSize;


            FirstLayer = new Bitmap(this.Width, 16);
            FirstDraw = Graphics.FromImage(FirstLayer);
            // Starts transparent so only drawn glyphs show.
            FirstDraw.Clear(Color.Transparent);
        }

        public void DrawStringGFX(Color Back, Color Fore)
        {

            int x = 0;
            int y = 0;

            // Eight Back copies offset one pixel in each direction form an outline; parts at -1
            // are clipped at the bitmap edge.
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x, y - 1);
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x + 1, y-1);
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x + 1, y);
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x + 1, y + 1);
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x, y + 1);
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x - 1, y + 1);
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x - 1, y);
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Back), x - 1, y - 1);

            // Drawn last so the Fore text covers the outline's centre.
            FirstDraw.DrawString(TheText, new Font("Arial", this.TextSize, FontStyle.Bold), new SolidBrush(Fore), x, y);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing in DrawStringGFX requests this repaint.
            e.Graphics.DrawImage(FirstLayer, 0, 0);
        }
    }
}

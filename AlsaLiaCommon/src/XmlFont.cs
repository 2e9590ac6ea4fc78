/*
 * Holds a Font's family name, unit, size and style in public fields with a parameterless
 * constructor, a shape XmlSerializer can store; ToFont rebuilds a Font from these.
 */
using System.Drawing;

namespace AlsaLia.Common
{
    public class XmlFont
    {
        public string FontFamily;
        public GraphicsUnit GraphicsUnit;
        public float Size;
        public FontStyle Style;

        public XmlFont()
        {
        }

        public XmlFont(Font f)
        {
            FontFamily = f.FontFamily.Name;
            GraphicsUnit = f.Unit;
            Size = f.Size;
            Style = f.Style;
        }

        public Font ToFont()
        {
            return new Font(FontFamily, Size, Style, GraphicsUnit);
        }
    }
}

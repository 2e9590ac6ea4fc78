using System.Text;
using System.Windows.Forms;

namespace AlsaLia.Common.Keyboard
{
    public static class KeyboardUtils
    {
        /// <summary>
        /// Types the string into the focused window, in SendKeys syntax.
        /// </summary>
        public static void SendString(string keys)
        {
            SendKeys.SendWait(keys);
        }

        /// <summary>
        /// Wraps every character that SendKeys treats as special in braces, so it is typed
        /// literally.
        /// </summary>
        public static string SendKeysEscape(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if ("+^%~(){}[]".IndexOf(c) >= 0)
                {
                    sb.Append('{').Append(c).Append('}');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}

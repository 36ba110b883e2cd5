using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TianMaoTaoBao_WholePage.common
{
    public static class BaseTools
    {
        /// <summary>
        /// Each piece of text between an occurrence of left and the next right after it, scanning
        /// on after that right. count 0 takes every piece, n at most the first n. In each piece
        /// oldText (when not empty) becomes newText, then front and after are added.
        /// </summary>
        public static List<string> str_FindStr(string text, string left, string right, int count, bool trim, bool b2, bool b3, string front, string after, string oldText, string newText)
        {
            List<string> pieces = new List<string>();
            int start = text.IndexOf(left, StringComparison.Ordinal);
            while (start >= 0 && (count == 0 || pieces.Count < count))
            {
                start += left.Length;
                int end = text.IndexOf(right, start, StringComparison.Ordinal);
                if (end < 0)
                {
                    break;
                }
                string piece = text.Substring(start, end - start);
                if (trim)
                {
                    piece = piece.Trim();
                }
                if (!string.IsNullOrEmpty(oldText))
                {
                    piece = piece.Replace(oldText, newText);
                }
                pieces.Add(front + piece + after);
                start = text.IndexOf(left, end + right.Length, StringComparison.Ordinal);
            }
            return pieces;
        }

        /// <summary>
        /// Waits that many seconds while the form keeps handling its messages.
        /// </summary>
        public static void wait(int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}

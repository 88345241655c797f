using System;
using System.Text;

namespace Zendedex.Utilities
{
    public class StringHelper
    {
        /// <summary>  
        /// Convert the passed string to the backslashed formatted one by replacing 
        /// " with \", \ with \\ and so on. 
        /// Results is like VS code forma
        /// </summary>  
        /// <param name="str">The string needs to be converted</param> 
        /// <returns>The converted string</returns>   
        public static string ConvertBackslashedCharacters(string str)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(str);
            // The backslash is replaced first. Otherwise the backslashes added by the later
            // replacements would be doubled again.
            sb.Replace("\\", @"\\");
            sb.Replace("'", @"\'");
            sb.Replace("\"", "\\\"");
            sb.Replace("\0", @"\0");
            sb.Replace("\a", @"\a");
            sb.Replace("\b", @"\b");
            sb.Replace("\f", @"\f");
            sb.Replace("\n", @"\n");
            sb.Replace("\r", @"\r");
            sb.Replace("\t", @"\t");
            sb.Replace("\v", @"\v");

            return sb.ToString();
        }
    }
}

/*
 * Formats a byte count as text with two decimals and a binary unit.
 */
using System;

namespace com.sytelor
{
	public sealed class ConvertUtility
	{
        /// <summary>
        /// 计算文件大小函数(保留两位小数),size为字节大小
        /// </summary>
        /// <param name="size">初始文件大小</param>
        public static string HumanReadableFilesize(double size)
        {
            String[] units = new String[] { "B", "KB", "MB", "GB", "TB", "PB" };
            double mod = 1024.0;
            int i = 0;
            // Divides by 1024 per unit step, so 1536 becomes 1.5 and gives "1.50KB".
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            return size.ToString("F2") + units[i];
        }
    }
}

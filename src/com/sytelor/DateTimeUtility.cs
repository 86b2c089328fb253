using System;

namespace com.sytelor
{
    public sealed class DateTimeUtility
    {
        private static readonly DateTime _unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 时间转为 Unix 时间戳（秒）
        /// </summary>
        public static int ConvertToTimeStamp(DateTime time)
        {
            return (int)(time.ToUniversalTime() - _unixEpoch).TotalSeconds;
        }

        /// <summary>
        /// Unix 时间戳（秒）转为本地时间，无效时返回时间戳起点
        /// </summary>
        public static DateTime ConvertToDateTime(string timeStamp)
        {
            long seconds;
            if (!long.TryParse(timeStamp, out seconds))
            {
                seconds = 0;
            }
            return _unixEpoch.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>
        /// Unix 时间戳（秒）转为显示用的本地时间文本：带时分为 yyyy-MM-dd HH:mm，否则为 yyyy-MM-dd；无效时返回空字符串
        /// </summary>
        public static string ConvertToUniversalTime(string timeStamp, bool withTime)
        {
            long seconds;
            if (!long.TryParse(timeStamp, out seconds))
            {
                return string.Empty;
            }
            DateTime time = _unixEpoch.AddSeconds(seconds).ToLocalTime();
            return time.ToString(withTime ? "yyyy-MM-dd HH:mm" : "yyyy-MM-dd");
        }
    }
}

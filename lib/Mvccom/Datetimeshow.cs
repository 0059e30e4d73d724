/*
 * Formats dates as Chinese text. Dateshow picks one of three patterns, and weekday maps DayOfWeek
 * to a Chinese day name. nowstr combines both for the current time and can add the date in the
 * Chinese lunisolar calendar.
 */
using System;
using System.Globalization;

namespace Mvccom
{
    /// <summary>
    /// 中文日期: 日期, 星期, 农历
    /// </summary>
    public class Datetimeshow
    {
        /// <summary>
        /// 日期文字: 4 为 yyyy年MM月dd日, 5 为 yyyy-MM-dd, 其他为 yyyy年M月d日
        /// </summary>
        public static string Dateshow(DateTime d, int format)
        {
            switch (format)
            {
                case 4:
                    return d.ToString("yyyy年MM月dd日");
                case 5:
                    return d.ToString("yyyy-MM-dd");
                default:
                    return d.ToString("yyyy年M月d日");
            }
        }

        /// <summary>
        /// 星期几
        /// </summary>
        public string weekday(DateTime d)
        {
            // DayOfWeek counts from Sunday = 0, so the character string starts with 日.
            return "星期" + "日一二三四五六"[(int)d.DayOfWeek];
        }

        /// <summary>
        /// 今天: 0 为日期和星期, 1 再加农历
        /// </summary>
        public string nowstr(int format)
        {
            DateTime now = DateTime.Now;
            // Format 2 falls to the default pattern, which has no leading zeros on month and day.
            string str = Dateshow(now, 2) + " " + weekday(now);
            if (format == 1)
            {
                ChineseLunisolarCalendar cc = new ChineseLunisolarCalendar();
                int year = cc.GetYear(now), month = cc.GetMonth(now), day = cc.GetDayOfMonth(now);
                // GetLeapMonth gives the position of the leap month within the 13-month year, or 0
                // when there is none; leap 5 means month 5 is the leap copy of month 4.
                int leap = cc.GetLeapMonth(year);
                bool isleap = leap > 0 && month == leap;
                // Months from the leap one onward shift down by one. With leap 5, month 5 becomes
                // 4 and is shown as 闰四, and month 6 becomes 5.
                if (leap > 0 && month >= leap)
                {
                    month--;
                }
                string[] months = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
                string[] tens = { "初", "十", "廿", "三" };
                // Days 10, 20 and 30 have fixed names. Other days take a tens prefix from day/10
                // and a digit from (day-1)%10, so day 1 gives 初一, day 15 gives 十五 and day 23 gives
                // 廿三.
                string dayname = day == 10 ? "初十" : day == 20 ? "二十" : day == 30 ? "三十" : tens[day / 10] + "一二三四五六七八九十"[(day - 1) % 10];
                str = str + " 农历" + (isleap ? "闰" : "") + months[month - 1] + "月" + dayname;
            }
            return str;
        }
    }
}

/*
 * Keeps an estimate of the server clock and formats second counts for display. StoreServerTime
 * records a server timestamp in seconds from 2009-01-01 together with the local whole-second
 * realtime at that moment. CurrentServerTime, RuningTime and GetTimeSince2009InSecond then add the
 * real seconds elapsed since that mark, so StoreServerTime must run first. Other helpers split a
 * second count into hours, minutes and seconds, or turn 2009-based counts and the device clock
 * into date strings.
 */
using System;
using UnityEngine;
public class TimeUtils 
{
	static uint m_ElapseTime;
    static float m_ElapseTimeInfloat;
    static uint m_MarkTime;

    /// <param name="vServerTime">需要使用[StoreServerTime]储存获得</param>
    public static uint RemainTime(uint vServerTime,uint vMarkTime)
    {
        // Elapsed whole seconds since the mark are compared with the duration and the result is
        // clamped at zero: duration 100, mark 50 and now 80 give 70; now 160 gives 0.
        m_ElapseTime = RealtimeSinceStartup - vMarkTime;
        if (m_ElapseTime > vServerTime)
        {
            return 0;
        }
        else
        {
            return vServerTime - m_ElapseTime;
        }
    }
    public static float RemainTimeInFloat(float vServerTime, float vMarkTime)
    {
        // This is the same countdown but with fractional seconds taken straight from
        // Time.realtimeSinceStartup, so nothing is rounded down.
        m_ElapseTimeInfloat = Time.realtimeSinceStartup - vMarkTime;
        if (m_ElapseTimeInfloat > vServerTime)
        {
            return 0;
        }
        else
        {
            return vServerTime - m_ElapseTimeInfloat;
        }
    }

    public static uint RealtimeSinceStartup
    {
        // Floored to whole seconds so it can be mixed with the uint server times; 12.9 s reads as
        // 12.
        get { return (uint)Mathf.Floor( Time.realtimeSinceStartup); }
    }

#region 时间计算

    static System.DateTime m_baseDate = new System.DateTime(2009, 1, 1);
    /// <summary>
    /// 1天的描述
    /// </summary>
    static uint oneDay = 24 * 60 * 60;//每天有多少秒
    static uint oneHour = 60 * 60;
    static uint oneMinus = 60;
    //获得天
    public static uint GetDays(uint time)
    {
        return time / oneDay;
    }
    //获得小时
    public static uint GetHours(uint time)
    {
        // Total hours, not wrapped at a day: 90000 seconds gives 25.
        return time / oneHour;
    }
    //获得分钟
    public static uint GetMinutes(uint time)
    {
        // Minutes within the hour: 3725 % 86400 % 3600 = 125, and 125 / 60 = 2.
        return time % oneDay % oneHour / oneMinus;
    }
    //获得秒数
    public static uint GetSeconds(uint time)
    {
        return time % (oneDay * oneHour) % oneMinus;
    }
    //获得时间格式化
    public static string GetTimeToString(uint time)
    {
        // Each part is zero-padded to two digits, so 3725 gives "01:02:05"; hours are not wrapped,
        // so 90000 gives "25:00:00".
        uint hour = GetHours(time);
        string strHour = hour == 0 ? "00" : hour < 10 ? "0" + hour : hour.ToString();

        uint minute = GetMinutes(time);
        string strMin = minute == 0 ? "00" : minute < 10 ? "0" + minute : minute.ToString();

        uint second = GetSeconds(time);
        string strSecond = second == 0 ? "00" : second < 10 ? "0" + second : second.ToString();
        return strHour + ":" + strMin + ":" + strSecond;
    }
    public static string GetTimeToHoursMinutes(uint seconds)
    {
        uint hour = GetHours(seconds);
        string strHour = hour == 0 ? "00" : hour < 10 ? "0" + hour : hour.ToString();

        uint minute = GetMinutes(seconds);
        string strMin = minute == 0 ? "00" : minute < 10 ? "0" + minute : minute.ToString();
        return strHour + ":" + strMin;
    }
    public static string GetTimeToMinutesSeconds(uint seconds)
    {
        uint minute = GetMinutes(seconds);
        string strMin = minute == 0 ? "00" : minute < 10 ? "0" + minute : minute.ToString();

        uint second = GetSeconds(seconds);
        string strSecond = second == 0 ? "00" : second < 10 ? "0" + second : second.ToString();
        return strMin + ":" + strSecond;
    }

    /// <summary>
    /// 获得今天是周几
    /// </summary>
    public static uint GetWeek
    {
        get
        {
            // GetTimeSince2009InSecond returns seconds counted from 0001-01-01, so multiplying by
            // 10^7 restores a tick count for the current server date.
            DateTime tempTime = new DateTime((long)(GetTimeSince2009InSecond() * Math.Pow(10, 7)));
            // The "d" format gives the weekday as a number, 0 for Sunday through 6 for Saturday.
            uint week = (uint)Convert.ToInt32(tempTime.DayOfWeek.ToString("d"));
            return week;
        }
    }



    /// <summary>
    ///  获取今天到目前位置秒数
    /// </summary>
    public static uint GetTodayPassSeconds
    {
        get
        {
            long second = GetTimeSince2009InSecond();
            // The count starts at midnight of 0001-01-01, so the remainder by 86400 is the seconds
            // since midnight of the current server day.
            return (uint)(second % oneDay);
        }
    }
    /// <summary>
    /// 1970到目前为止的时间
    /// </summary>
    public static uint TimeSince1970
    {
        get
        {
            DateTime Time1970 = new DateTime(1970, 1, 1);
            TimeSpan TimeLast = DateTime.Now - Time1970;
            // Summing the span's parts gives its whole seconds with the fraction dropped; the span
            // comes from the device's local clock, not the server estimate.
            uint result = (uint)(TimeLast.Seconds + (TimeLast.Minutes * 60) + (TimeLast.Hours * 3600) + (TimeLast.Days * 86400));
            return result;
        }
    }
    /// <summary>
    /// 2009----now 过去的时间
    /// </summary>
    public static ulong TimeSince2009
    {
        get
        {
            DateTime Time2009 = new DateTime(2009, 1, 1);
            TimeSpan TimeLast = DateTime.Now - Time2009;
            ulong result = (ulong)(TimeLast.Seconds + (TimeLast.Minutes * 60) + (TimeLast.Hours * 3600) + (TimeLast.Days * 86400));
            return result;
        }
    }
    /// <summary>
    /// 2009年开始到现在的秒数格式化成时间
    /// </summary>
    /// <param name="month">例如1</param>
    /// <param name="day"> 例如2</param>
    /// <param name="hour"> 例如20</param>
    /// <param name="min"> 例如03</param>
    public static string GetNowTime(out uint year, out uint month, out uint day, out uint hour, out uint min)
    {
        DateTime date2009 = new DateTime(2009, 1, 1);
        // Uses the device clock, not CurrentServerTime, so the result can differ from
        // GetCurrentTimeString.
        return GetTimeSince2009((uint)(DateTime.Now - date2009).TotalSeconds, out year, out month, out day, out hour, out min);
    }

    public static string GetNowTime()
    {
        DateTime date2009 = new DateTime(2009, 1, 1);
        return GetTimeSince2009((uint)(DateTime.Now - date2009).TotalSeconds);
    }

    /// <summary>
    /// 获取目前距离time秒数
    /// </summary>
    public static uint TimeSpanToNowWithSceond( uint time)
    {
        DateTime date2009 = new DateTime(2009, 1, 1);
        TimeSpan span = DateTime.Now - date2009;
        uint second = (uint)span.TotalSeconds;
        return second - time;
    }
    //从2009开始过去的秒数转化为时间  yyyy-MM-dd HH:mm
    public static string GetTimeSince2009(uint second, out uint year, out uint month, out uint day, out uint hour, out uint min)
    {
        DateTime startDate = new DateTime(2009, 1, 1);
        startDate = startDate.AddSeconds(second);
        year = (uint)startDate.Year;
        month = (uint)startDate.Month;
        day = (uint)startDate.Day;
        hour = (uint)startDate.Hour;
        min = (uint)startDate.Minute;
        // "HH" is the 24-hour clock, so 20:03 prints as 20:03, matching the out values'
        // 24-hour hour.
        return startDate.ToString("yyyy-MM-dd HH:mm");
    }

    public static string GetTimeSince2009(uint second)
    {
        DateTime startDate = new DateTime(2009, 1, 1);
        startDate = startDate.AddSeconds(second);
        return startDate.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string GetCurrentTimeString()
    {
        DateTime startDate = new DateTime(2009, 1, 1);
        // Formats the estimated server time, that is, the last stored server time plus the real
        // time elapsed since then.
        startDate = startDate.AddSeconds(CurrentServerTime);
        return startDate.ToString("yyyy-MM-dd HH:mm:ss");
    }
#endregion
    /// <summary>
    /// example 1天3时24分23秒，从天变成小时
    /// </summary>
    /// <param name="second">秒</param>
    /// <param name="missS">是否丢掉最后一位不要</param>
    public static string GetTimeFormat(uint second,bool missS= false)
    {
        // Zero parts are left out and hours are not split into days: 3725 gives "1时2分5秒", and 0
        // gives an empty string.
        uint hour = GetHours(second);
        uint minute = GetMinutes(second);
        uint seconds = GetSeconds(second);
        if (missS)
        {
            // With missS, leftover seconds round the minute up and a 60th minute carries into the
            // hour: 3725 gives "1时3分", and 3541 (59 minutes 1 second) gives "1时".
            if (seconds> 0)
            {
                ++minute;
            }
            if (minute >= 60)
            {
                ++hour;
                minute = 0;
            }
            return (hour == 0 ? string.Empty : hour +"时")+ (minute == 0 ? string.Empty : minute+"分");
        }
        return (hour == 0 ? string.Empty : hour + "时") + (minute == 0 ? string.Empty : minute + "分") + (seconds == 0 ? string.Empty : seconds + "秒");

    }
    public static uint m_ServerTime = 0;
    public static uint m_LastLoginTime = 0;
    /// <summary>
    /// 记录服务器的时间
    /// </summary>
    public static void StoreServerTime(uint vServerTime)
    {
        // The previous server time moves to m_LastLoginTime before being replaced, and the new
        // mark resets the elapsed time to zero.
        m_LastLoginTime = m_ServerTime;
        m_ServerTime = vServerTime;
        m_MarkTime = RealtimeSinceStartup;
    }
    /// <summary>
    /// 获取2009年开始到现在过去了多少秒
    /// </summary>
    public static long GetTimeSince2009InSecond()
    {
        DateTime startDate = new DateTime(2009, 1, 1);

        // The estimated current server time is added to 2009-01-01; dividing the resulting ticks
        // by 10^7 gives seconds since 0001-01-01, not since 2009.
        startDate = startDate.AddSeconds(m_ServerTime + (RealtimeSinceStartup - m_MarkTime));

        double ticks = startDate.Ticks;
        double num = Math.Pow(10f, 7f);//10000000
        double timeSecond = ticks / num;
        return (long)timeSecond;
    }
    public static uint CurrentServerTime
    {
        // Before any StoreServerTime call both stored values are 0, so this equals the whole
        // seconds since startup.
        get { return m_ServerTime + (RealtimeSinceStartup - m_MarkTime); }
    }

    public static uint RuningTime(uint s)
    {
        // Advances any server timestamp s by the real seconds elapsed since the last
        // StoreServerTime.
        return s + (RealtimeSinceStartup - m_MarkTime);
    }

}

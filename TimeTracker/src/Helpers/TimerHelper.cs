/*
 * Rounds times to firm or caller-given steps and drops the seconds. The TimeSpan overload always
 * rounds up, first to the hour step and then to the minute step, so both can add time. The
 * DateTime overload rounds minutes up, down or to the nearest step by a one-letter code.
 */
using System;

namespace TimeTracker.Helpers
{
    public static class TimerHelper
    {
        public static void Round(ref TimeSpan timerTimeSpan)
        {
            if (Settings.FirmTimerRoundingHours > 0)
            {
                // Uses the Hours component (0 to 23), so whole days are ignored. For example, step
                // 2 and 3:10:00 give countHours 1, and the span becomes 4:10:00.
                var countHours = timerTimeSpan.Hours - (timerTimeSpan.Hours / Settings.FirmTimerRoundingHours) * Settings.FirmTimerRoundingHours;
                if (countHours > 0)
                {
                    timerTimeSpan = timerTimeSpan.Add(TimeSpan.FromHours(Settings.FirmTimerRoundingHours - countHours));
                }
                else if (timerTimeSpan.Minutes > 0 || timerTimeSpan.Seconds > 0)
                {
                    // An exact multiple still gains a full step when minutes or seconds remain;
                    // for example, 2:00:30 with step 2 becomes 4:00:30.
                    timerTimeSpan = timerTimeSpan.Add(TimeSpan.FromHours(Settings.FirmTimerRoundingHours));
                }
            }
            if (Settings.FirmTimerRoundingMinutes > 0)
            {
                var countMinutes = timerTimeSpan.Minutes - (timerTimeSpan.Minutes / Settings.FirmTimerRoundingMinutes) * Settings.FirmTimerRoundingMinutes;
                if (countMinutes > 0)
                {
                    // For example, step 15 turns 4:10:00 into 4:15:00.
                    timerTimeSpan = timerTimeSpan.Add(TimeSpan.FromMinutes(Settings.FirmTimerRoundingMinutes - countMinutes));
                }
                else if (timerTimeSpan.Seconds > 0)
                {
                    timerTimeSpan = timerTimeSpan.Add(TimeSpan.FromMinutes(Settings.FirmTimerRoundingMinutes));
                }
            }
            // Only the Seconds component is removed; milliseconds stay.
            timerTimeSpan = timerTimeSpan.Subtract(TimeSpan.FromSeconds(timerTimeSpan.Seconds));
        }

        public static void Round(ref DateTime dateTime, string roundDirection, int roundingMinutes)
        {
            if (roundingMinutes > 0)
            {
                // The minute's remainder within the step; for example, 10:07:20 with step 15 gives
                // 7.
                var countMinutes = dateTime.Minute - (dateTime.Minute / roundingMinutes) * roundingMinutes;
                if (countMinutes > 0)
                {
                    switch (roundDirection)
                    {
                        case "U":
                            dateTime = dateTime.Add(TimeSpan.FromMinutes(roundingMinutes - countMinutes));
                            break;
                        case "D":
                            dateTime = dateTime.Subtract(TimeSpan.FromMinutes(countMinutes));
                            break;
                        case "N":
                            // 7 / 15 is about 0.47, so 10:07 goes down to 10:00. An exact half,
                            // such as minute 5 with step 10, goes up.
                            dateTime = (double)countMinutes / roundingMinutes < 0.5
                                ? dateTime.Subtract(TimeSpan.FromMinutes(countMinutes))
                                : dateTime.Add(TimeSpan.FromMinutes(roundingMinutes - countMinutes));
                            break;
                    }
                }
                else if (dateTime.Second > 0)
                {
                    var fromMinutes = TimeSpan.FromMinutes(roundingMinutes);
                    // On a step boundary with leftover seconds, only "U" moves the time, by one
                    // full step.
                    switch (roundDirection)
                    {
                        case "U":
                            dateTime = dateTime.Add(fromMinutes);
                            break;
                        case "N":
                            if (dateTime.Minute / roundingMinutes >= 0.5)
                            {
                                dateTime.Add(fromMinutes);
                            }
                            break;
                    }
                }
            }
            // Unknown direction codes leave the minutes untouched, but the seconds are still
            // dropped.
            dateTime = dateTime.Subtract(TimeSpan.FromSeconds(dateTime.Second));
        }
    }
}

/*
 * Tells whether a date is one of the locked days held by the DataService resolved from the IoC
 * container.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using TimeTracker.Models;
using TimeTracker.Services;

namespace TimeTracker.Helpers
{
    public static class LockedDaysHelper
    {
        public static bool IsDayLocked(DateTime date)
        {
            var dataService = IoC.Get<DataService>();

            var lockedDays = dataService.GetLockedDays();
            if (lockedDays == null || lockedDays.Count == 0)
            {
                return false;
            }
            // Only calendar dates are compared; the time of day on either side is ignored.
            return lockedDays.Any(x => x.Value.Date == date.Date);
        }
    }
}

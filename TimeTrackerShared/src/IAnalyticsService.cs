/*
 * Reporting contract; the instance assigned to IoCService.AnalyticsService receives exceptions
 * caught in Item and ItemPersistenceService.
 */
using System;

namespace TimeTracker.Shared
{
    public interface IAnalyticsService
    {
        void TrackScreen(string screenName);
        void TrackAction(string actionName);
        void TrackException(Exception ex);
        void TrackException(string message);
    }
}

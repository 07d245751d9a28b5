/*
 * Holds the shared service instances: the item manager and its persistence service are created
 * lazily on first access, while analytics and notifications must be assigned from outside before
 * anything uses them.
 */
namespace TimeTracker.Shared
{
    public static class IoCService
    {
        static ItemManager itemManager;
        public static ItemManager ItemManager
        {
            get
            {
                // First access builds ItemPersistenceService and loads the stored items, and that
                // load reports failures through AnalyticsService, so AnalyticsService needs to be
                // assigned before this runs.
                if (itemManager == null)
                {
                    itemManager = new ItemManager(ItemPersistenceService);
                }
                return itemManager;
            }
        }

        static ItemPersistenceService itemPersistenceService;
        public static ItemPersistenceService ItemPersistenceService
        {
            get
            {
                if (itemPersistenceService == null)
                {
                    itemPersistenceService = new ItemPersistenceService();
                }
                return itemPersistenceService;
            }
        }

        static IAnalyticsService analyticsService;
        /// <summary>
        /// Null until assigned; Item and ItemPersistenceService call it without a null check.
        /// </summary>
        public static IAnalyticsService AnalyticsService 
        { 
            get { return analyticsService; } 
            set { analyticsService = value; } 
        }

        static INotificationManager notificationManager;
        public static INotificationManager NotificationManager 
        { 
            get { return notificationManager; }
            set { notificationManager = value; } 
        }
    }
}

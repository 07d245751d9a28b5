/*
 * Chooses one of ten templates for entry rows in a ListView. The list marks itself as a team view
 * through its ClassId. The item type then separates time-off entries from time entries, and time
 * entries split further by their break and locked flags. Items matching neither case get an empty
 * DataTemplate.
 */
using TimeTracker.Models;
using TimeTracker.Models.TimeOff;
using Xamarin.Forms;

namespace TimeTracker.Helpers.DataTemplateSelectors
{
    public class EntriesItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BreakEntryLockedTeamTemplate { get; set; }
        public DataTemplate BreakEntryLockedTemplate { get; set; }
        public DataTemplate BreakEntryTeamTemplate { get; set; }
        public DataTemplate BreakEntryTemplate { get; set; }
        public DataTemplate TimeEntryLockedTeamTemplate { get; set; }
        public DataTemplate TimeEntryLockedTemplate { get; set; }
        public DataTemplate TimeEntryTeamTemplate { get; set; }
        public DataTemplate TimeEntryTemplate { get; set; }
        public DataTemplate TimeOffEntryTeamTemplate { get; set; }
        public DataTemplate TimeOffEntryTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A ClassId of "true" in any letter case selects the team set. Null, empty or other
            // text leaves isTeam false, and the parse result itself is discarded.
            _ = bool.TryParse((container as ListView).ClassId, out bool isTeam);

            var entryModel = item as BaseEntry;

            if (isTeam)
            {
                switch (entryModel)
                {
                    // Time-off rows have no locked or break variants.
                    case TimeOffEntry _: return TimeOffEntryTeamTemplate;
                    case API.TimeEntry timeEntryModel:
                        // Break is checked before lock, so a locked break entry gets
                        // BreakEntryLockedTeamTemplate, never TimeEntryLockedTeamTemplate.
                        if (timeEntryModel.IsBreakEntry)
                        {
                            return timeEntryModel.IsLocked
                                ? BreakEntryLockedTeamTemplate
                                : BreakEntryTeamTemplate;
                        }
                        return timeEntryModel.IsLocked
                            ? TimeEntryLockedTeamTemplate
                            : TimeEntryTeamTemplate;
                }
            }
            else
            {
                switch (entryModel)
                {
                    case TimeOffEntry _: return TimeOffEntryTemplate;
                    case API.TimeEntry timeEntryModel:
                        if (timeEntryModel.IsBreakEntry)
                        {
                            return timeEntryModel.IsLocked
                                ? BreakEntryLockedTemplate
                                : BreakEntryTemplate;
                        }
                        return timeEntryModel.IsLocked
                            ? TimeEntryLockedTemplate
                                : TimeEntryTemplate;
                }
            }

            // Reached for null items and for BaseEntry types other than the two handled.
            return new DataTemplate();
        }
    }
}

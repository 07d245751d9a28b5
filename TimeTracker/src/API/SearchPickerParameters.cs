using System.Collections.Generic;

namespace TimeTracker.API
{
    /// <summary>What a screen hands the search picker it opens: title, items (flat or in groups), the current choice.</summary>
    public class SearchPickerParameters
    {
        public string Title { get; set; }
        public bool ShowCreateButton { get; set; }
        public List<PickerItem> Items { get; set; }
        public List<GroupPickerItem> GroupItems { get; set; }
        public PickerItem SelectedItem { get; set; }
    }

    /// <summary>One headed group of a grouped search picker.</summary>
    public class GroupPickerItem : List<PickerItem>
    {
        public string Heading { get; set; }
    }
}

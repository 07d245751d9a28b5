/*
 * Shows picker items arranged in headed groups, lets the user narrow them with a search term, and
 * hands the chosen item to the base class through SelectAsync. On activation it flattens the
 * groups from Parameter, clears IsSelected on every item, marks the item whose Name matches
 * Parameter.SelectedItem, and stores the groups. Items always reads through FilteredItems. Setting
 * SearchTerm raises change notifications for Items, so the view reads the getter again and gets a
 * freshly filtered list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeTracker.API;
using TimeTracker.Models;

namespace TimeTracker.ViewModels
{
    public class SearchPickerGroupViewModel : BaseSearchPickerViewModel
    {
        private List<GroupPickerItem> _items;

        public List<GroupPickerItem> Items
        {
            // The getter never exposes _items directly while a search term is set. Each read then
            // builds new GroupPickerItem objects.
            get => FilteredItems;
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
                OnPropertyChanged(nameof(Items));
            }
        }

        private string _searchTerm;

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(SearchTerm));
                NotifyOfPropertyChange(() => SearchTerm);
                NotifyOfPropertyChange(() => Items);
            }
        }

        private PickerItem _selectedItem;

        public PickerItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));

                // Every assignment calls SelectAsync, even when the value is null or is the same
                // item again.
                SelectAsync(_selectedItem);
            }
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            var parameter = Parameter.GroupItems
                .SelectMany(x => x)
                .ToList();

            foreach (var item in parameter)
            {
                item.IsSelected = false;
            }

            // Matching is by Name, not by reference, so the incoming selection may be a different
            // instance. If names repeat, the first item in group order wins.
            _selectedItem = parameter
                .FirstOrDefault(x => x.Name == Parameter.SelectedItem?.Name);

            if (_selectedItem != null)
            {
                _selectedItem.IsSelected = true;
            }

            // Items gets the original group lists, not the flattened copy. The flag changes above
            // still show because both hold the same item objects.
            Items = Parameter.GroupItems;

            return base.OnActivateAsync(cancellationToken);
        }

        private List<GroupPickerItem> FilteredItems
        {
            get
            {
                // A null, empty or whitespace-only term returns the stored groups unfiltered, in
                // their incoming order.
                if (string.IsNullOrWhiteSpace(SearchTerm))
                    return _items;

                var result = new List<GroupPickerItem>();

                foreach (var groupItem in _items)
                {
                    var filteredGroupItem = new GroupPickerItem
                    {
                        Heading = groupItem.Heading
                    };

                    // The match is a case-insensitive substring test, done by lowering both sides.
                    // For example, the term "DES" keeps "Design" and "Code design".
                    filteredGroupItem.AddRange(groupItem.Where(x => x.Name.ToLower().Contains(SearchTerm.ToLower())));

                    // A group whose items all fail the filter is still added, empty, under its
                    // heading.
                    result.Add(filteredGroupItem);
                }

                // Only the filtered result is sorted by Heading, so group order can change once
                // the user starts typing.
                return result.OrderBy(x => x.Heading).ToList();
            }
        }
    }
}

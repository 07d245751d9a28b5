/*
 * Shows a flat list of picker items, sorted by Name, that the user can narrow with a search term
 * before choosing one through SelectAsync. Activation clears IsSelected on every item, marks the
 * one whose Name equals Parameter.SelectedItem's, and stores the sorted copy. SearchTerm raises a
 * change for Items, so the view reads the getter again, and the getter filters on every read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeTracker.API;

namespace TimeTracker.ViewModels
{
    public class SearchPickerViewModel : BaseSearchPickerViewModel
    {
        private List<PickerItem> _items;

        public List<PickerItem> Items
        {
            get
            {
                if (string.IsNullOrWhiteSpace(SearchTerm))
                    return _items;

                // The match is a case-insensitive substring test that returns a new list on each
                // read, in the stored name order. For example, "ACC" keeps both "Accounting" and
                // "Payables account".
                return _items.Where(x => x.Name.ToLower().Contains(SearchTerm.ToLower())).ToList();
            }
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

                // Every assignment triggers SelectAsync, even with a null or unchanged value.
                SelectAsync(_selectedItem);
            }
        }
    
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // OrderBy produces a sorted copy and leaves Parameter.Items in its own order. The copy
            // holds the same objects, so the flag changes below reach the caller's items.
            var parameter = Parameter.Items
                .OrderBy(x => x.Name)
                .ToList();

            foreach (var item in parameter)
            {
                item.IsSelected = false;
            }

            // The first item with a matching Name wins. Because the list is sorted, that is the
            // first match alphabetically.
            _selectedItem = parameter
                .FirstOrDefault(x => x.Name == Parameter.SelectedItem?.Name);

            if (_selectedItem != null)
            {
                _selectedItem.IsSelected = true;
            }

            Items = parameter;

            return base.OnActivateAsync(cancellationToken);
        }
    }
}

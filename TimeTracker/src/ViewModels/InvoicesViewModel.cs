/*
 * Backs the invoice list page. It reads the active invoices from the data service, adds client
 * names, and shows them grouped by formatted date, newest first, with paid and owing totals for
 * each group. Two pickers narrow the list: a payment filter and an invoice status filter, and each
 * can force the other's value. Loading starts in OnActivateAsync, or later from
 * BackgroundLoadingCompleted, and DataSyncedMessage rebuilds the list. The shared _isDataLoaded
 * flag keeps the picker setters from filtering before _allInvoices is filled.
 */
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.Res;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using TimeTracker.Models;
using Invoice = TimeTracker.API.Invoice;
using TimeTracker.Messages;
using System.Threading.Tasks;
using TimeTracker.Helpers;
using TimeTracker.API;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// Handles DataSyncedMessage and BackgroundLoadingCompleted once OnActivateAsync has subscribed
    /// it to the event aggregator.
    /// </summary>
    public class InvoicesViewModel : BaseViewModel, IHandle<DataSyncedMessage>, IHandle<BackgroundLoadingCompleted>
    {

        public InvoicesViewModel()
        {
            // The busy overlay shown here stays up until LoadData finishes, or until
            // OnActivateAsync finds the initial sync not yet done.
            _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.Invoices));
            ShowBusy(Res.Res.Common_Loading);
        }

        /// <summary>
        /// Guards GoToDetailsPage against starting a second navigation while one is in progress;
        /// the finally block there resets it.
        /// </summary>
        private bool _isInNavigationState;
        /// <summary>
        /// Set true only at the end of LoadInvoices and reset by DataSyncedMessage; while false,
        /// picker changes do not refilter and OnActivateAsync runs its loading path.
        /// </summary>
        private bool _isDataLoaded;
        private bool _isNoRecords;
        public bool AllowCreate => Settings.FirmModel.FirmResponse.IsManageInvoice;
        public bool IsNoRecords
        {
            get => _isNoRecords;
            set
            {
                _isNoRecords = value;
                OnPropertyChanged(nameof(IsNoRecords));
                NotifyOfPropertyChange(() => IsNoRecords);
            }
        }

        private List<Filter> _filters;
        public List<Filter> Filters
        {
            get => _filters;
            set
            {
                _filters = value;
                NotifyOfPropertyChange(() => Filters);
                OnPropertyChanged(nameof(Filters));
            }
        }

        private List<InvoiceStatusFilter> _invoiceStatusFilters;

        public List<InvoiceStatusFilter> InvoiceStatusFilters
        {
            get => _invoiceStatusFilters;
            set
            {
                _invoiceStatusFilters = value;
                NotifyOfPropertyChange(() => InvoiceStatusFilters);
                OnPropertyChanged(nameof(InvoiceStatusFilters));
            }
        }

        private Filter _selectedFilter;
        public Filter SelectedFilter
        {
            get => _selectedFilter;
            set
            {
                _selectedFilter = value;
                OnPropertyChanged(nameof(IsInvoiceStatusPickerEnabled));
                OnPropertyChanged(nameof(SelectedFilter));


                // Filter 3 (fully paid) locks the status picker to Finalized, since
                // IsInvoiceStatusPickerEnabled is false for it. Choosing Finalized never changes
                // SelectedFilter, so this cannot loop. The value must not be null, because
                // FilterId is read directly.
                if (_selectedFilter.FilterId == 3/*fully paid*/)
                {
                    SelectedInvoiceStatusFilter = InvoiceStatusFilters.FirstOrDefault(x => x.InvoiceStatus == InvoiceStatus.Finalized);
                }

                NotifyOfPropertyChange(() => SelectedFilter);
                NotifyOfPropertyChange(() => IsInvoiceStatusPickerEnabled);
                // When data is loaded, one user change can queue two FilterInvoices passes: one
                // from the nested status assignment above and one here.
                if (_isDataLoaded)
                {
                    FilterInvoices();
                }
            }
        }

        private InvoiceStatusFilter _selectedInvoiceStatusFilter;
        public InvoiceStatusFilter SelectedInvoiceStatusFilter
        {
            get => _selectedInvoiceStatusFilter;
            set
            {
                _selectedInvoiceStatusFilter = value;
                OnPropertyChanged(nameof(IsPaymentStatusFilterEnabled));
                OnPropertyChanged(nameof(SelectedInvoiceStatusFilter));
                // Pre-Bill turns the payment picker off, so the payment filter returns to All (0).
                // Setting filter 0 never touches the status, so the two setters do not call each
                // other again.
                if (_selectedInvoiceStatusFilter.InvoiceStatus == InvoiceStatus.PreBill)
                {
                    SelectedFilter = Filters.FirstOrDefault(x => x.FilterId == 0);
                }
                NotifyOfPropertyChange(() => SelectedInvoiceStatusFilter);
                NotifyOfPropertyChange(() => IsPaymentStatusFilterEnabled);

                if (_isDataLoaded)
                {
                    FilterInvoices();
                }
            }
        }

        private ObservableCollectionExtended<GroupInvoices<string, Invoice>> _invoices;
        public ObservableCollectionExtended<GroupInvoices<string, Invoice>> Invoices
        {
            get => _invoices;
            set
            {
                _invoices = value;
                NotifyOfPropertyChange(() => Invoices);
                OnPropertyChanged(nameof(Invoices));
            }
        }

        /// <summary>
        /// Unfiltered cache filled by LoadInvoices; FilterInvoices always starts from it rather
        /// than from the grouped Invoices.
        /// </summary>
        private List<Invoice> _allInvoices = new List<Invoice>();

        private bool _isInvoiceStatusPickerOpened;
        private bool _isPaymentPickerOpened;

        public bool IsInvoiceStatusPickerOpened
        {
            get => _isInvoiceStatusPickerOpened;
            set
            {
                // Keeps the two pickers mutually exclusive: any change here closes the payment
                // picker. The nested setter can set this one back to false only when it is already
                // false, so the recursion stops after one step.
                if (_isInvoiceStatusPickerOpened != value)
                {
                    IsPaymentPickerOpened = false;
                }
                _isInvoiceStatusPickerOpened = value;
                OnPropertyChanged(nameof(IsInvoiceStatusPickerOpened));
                NotifyOfPropertyChange(() => IsInvoiceStatusPickerOpened);
            }
        }

        public bool IsPaymentPickerOpened
        {
            get => _isPaymentPickerOpened;
            set
            {
                // Mirror of the rule above: any change to this picker closes the invoice status
                // picker.
                if (_isPaymentPickerOpened != value)
                {
                    IsInvoiceStatusPickerOpened = false;
                }
                _isPaymentPickerOpened = value;
                OnPropertyChanged(nameof(IsPaymentPickerOpened));
                NotifyOfPropertyChange(() => IsPaymentPickerOpened);
            }
        }

        /// <summary>
        /// False only when Pre-Bill is selected; no selection, or All (a null status), leaves the
        /// payment picker on.
        /// </summary>
        public bool IsPaymentStatusFilterEnabled
        {
            get
            {
                if (SelectedInvoiceStatusFilter != null)
                {
                    if (SelectedInvoiceStatusFilter.InvoiceStatus.HasValue)
                    {
                        return SelectedInvoiceStatusFilter.InvoiceStatus.Value != InvoiceStatus.PreBill;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// False only for filter 3 (fully paid), whose status is fixed to Finalized.
        /// </summary>
        public bool IsInvoiceStatusPickerEnabled
        {
            get
            {
                if (SelectedFilter != null)
                {
                    return SelectedFilter.FilterId != 3;
                }

                return true;
            }
        }

        /// <summary>
        /// FilterId values 0 to 3 match the branches in FilterInvoices: all, open, partially paid
        /// and fully paid.
        /// </summary>
        public class Filter : PickerItem
        {
            public int FilterId { get; set; }
            public string FilterName { get; set; }
            public override string Name => FilterName;
        }

        /// <summary>
        /// A null InvoiceStatus means no status filtering; FilterInvoices passes every cached
        /// invoice through for it.
        /// </summary>
        public class InvoiceStatusFilter : PickerItem
        {
            public InvoiceStatus? InvoiceStatus { get; set; }
            public string FilterName { get; set; }
            public override string Name => FilterName;
        }

        protected override async Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.Invoices));
            // On later activations, for example when coming back from the details page, the
            // existing list and picker choices are kept; only the navigation message is sent
            // again.
            if (_isDataLoaded)
            {
                return;
            }
            _eventAggregator.SubscribeOnPublishedThread(this);
            Invoices = new ObservableCollectionExtended<GroupInvoices<string, Invoice>>();
            // If the sync is not complete, only the overlay is hidden; BackgroundLoadingCompleted
            // later calls this method again to load.
            if (IsInitialSyncCompleted)
            {
                LoadData();
            }
            else
            {
                HideBusy();
            }
        }

        /// <summary>
        /// Filters must be assigned before SelectedFilter is set. The default filter is 0, so the
        /// setter does not read InvoiceStatusFilters, which are still null at that point. When
        /// called after LoadInvoices, each default selection below queues a FilterInvoices pass.
        /// </summary>
        private void PrepareFilters()
        {
            var list = new List<Filter>();
            list.Add(new Filter { FilterId = 0, FilterName = Res.Res.Invoices_AllInvoices });
            list.Add(new Filter { FilterId = 1, FilterName = Res.Res.Invoices_Open });
            list.Add(new Filter { FilterId = 2, FilterName = Res.Res.Invoices_PartiallyPaid });
            list.Add(new Filter { FilterId = 3, FilterName = Res.Res.Invoices_FullyPaid });
            Filters = list;
            SelectedFilter = Filters.FirstOrDefault();

            var invoiceStatusFilters = new List<InvoiceStatusFilter>()
            {
                new InvoiceStatusFilter
                {
                    InvoiceStatus = null,
                    FilterName = Res.Res.Invoices_AllInvoices
                },
                new InvoiceStatusFilter
                {
                    InvoiceStatus = TimeTracker.Models.InvoiceStatus.PreBill,
                    FilterName = "Pre-Bill"
                },
                new InvoiceStatusFilter
                {
                    InvoiceStatus = TimeTracker.Models.InvoiceStatus.Finalized,
                    FilterName = "Finalized"
                },

            };

            InvoiceStatusFilters = invoiceStatusFilters;
            SelectedInvoiceStatusFilter = InvoiceStatusFilters.FirstOrDefault();
        }

        private void LoadData()
        {
            // LoadInvoices runs before PrepareFilters so _isDataLoaded is already true; the filter
            // setters then apply the default selections to fresh data.
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadInvoices();
                PrepareFilters();
                HideBusy();
            });
        }

        private void LoadInvoices()
        {
            Invoices = null;
            Invoices = new ObservableCollectionExtended<GroupInvoices<string, Invoice>>();
            Invoices.Clear();
            _allInvoices = _dataService.GetActiveInvoices();
            foreach (var invoice in _allInvoices)
            {
                // The part of the client-project name before the first colon is kept, trimmed:
                // "Client A : Project B" becomes "Client A". A name with no colon is kept whole,
                // and a missing client leaves ClientName as it was.
                var client = _dataService.GetClientProjectById(invoice.ClientId, invoice.ProjectId, true)?.Name;
                if (client != null)
                {
                    invoice.ClientName = client.Split(':')[0].Trim();
                }
            }

            if (_allInvoices.Count > 0)
            {
                // Sorted by Date, then InvoiceNo, both descending, and then grouped. GroupBy keeps
                // first-occurrence order, so the newest date group comes first and invoices inside
                // a group keep their order. Example: two invoices on one day, paid 50 and 0, owing
                // 0 and 120, give group totals of 50 paid and 120 owing.
                var invoices = _allInvoices
                    .OrderByDescending(x => x.Date)
                    .ThenByDescending(x => x.InvoiceNo)
                    .GroupBy(x => x.FormattedDate)
                    .Select(x => new GroupInvoices<string, Invoice>(
                        x, x.Sum(t => t.PaidAmount), x.Sum(t => t.OwingAmount)))
                    .ToList();
                Invoices.AddRange(invoices);
            }
            // An empty data set sets IsNoRecords without adding any groups.
            IsNoRecords = Invoices.Count == 0;
            _isDataLoaded = true;
        }

        private void FilterInvoices()
        {
            // Runs on the main thread, so the busy overlay and the rebuilt collection are updated
            // there.
            Device.BeginInvokeOnMainThread(async () =>
            {
                ShowBusy(Res.Res.Common_Filtering);
                // The await gives control back to the main loop for 100 ms after the overlay is
                // shown, before the list is rebuilt synchronously.
                await Task.Delay(100);
                Invoices = new ObservableCollectionExtended<GroupInvoices<string, Invoice>>();
                IEnumerable<Invoice> filteredInv;
                // Only Finalized, PreBill and null are mapped; any other status value gives an
                // empty list.
                switch (SelectedInvoiceStatusFilter.InvoiceStatus)
                {
                    case TimeTracker.Models.InvoiceStatus.Finalized:
                        filteredInv = _allInvoices.Where(x => x.InvoiceStatus == TimeTracker.Models.InvoiceStatus.Finalized);
                        break;
                    case TimeTracker.Models.InvoiceStatus.PreBill:
                        filteredInv = _allInvoices.Where(x => x.InvoiceStatus == TimeTracker.Models.InvoiceStatus.PreBill);
                        break;
                    case null:
                        filteredInv = _allInvoices;
                        break;
                    default:
                        filteredInv = new List<Invoice>();
                        break;
                }
                List<GroupInvoices<string, Invoice>> invoices;

                if (SelectedFilter.FilterId == /*show all */0)
                {
                    invoices = filteredInv
                    .OrderByDescending(x => x.Date)
                    .ThenByDescending(x => x.InvoiceNo)
                    .GroupBy(x => x.FormattedDate)
                    .Select(x => new GroupInvoices<string, Invoice>(
                        x, x.Sum(t => t.PaidAmount), x.Sum(t => t.OwingAmount)))
                    .ToList();
                }
                else if (SelectedFilter.FilterId == /*only open*/1)
                {
                    // Open means nothing paid yet and an amount above zero paid to match: an
                    // invoice of 0 with 0 paid is left out.
                    invoices = filteredInv.Where(x => x.PaidAmount == 0 && x.PaidAmount != x.InvoiceAmount)
                        .OrderByDescending(x => x.Date)
                        .ThenByDescending(x => x.InvoiceNo)
                        .GroupBy(x => x.FormattedDate)
                        .Select(x =>
                            new GroupInvoices<string, Invoice>(x, x.Sum(t => t.PaidAmount), x.Sum(t => t.OwingAmount)))
                        .ToList();
                }
                else if (SelectedFilter.FilterId == /*only partially paid*/2)
                {
                    // Partially paid means something paid but not the full amount: amount 200 with
                    // 80 paid is kept, and 200 paid is left out.
                    invoices = filteredInv.Where(x => x.PaidAmount > 0 && x.PaidAmount != x.InvoiceAmount)
                        .OrderByDescending(x => x.Date)
                        .ThenByDescending(x => x.InvoiceNo)
                        .GroupBy(x => x.FormattedDate)
                        .Select(x =>
                            new GroupInvoices<string, Invoice>(x, x.Sum(t => t.PaidAmount), x.Sum(t => t.OwingAmount)))
                        .ToList();
                }
                else
                {
                    // FilterId 3 keeps invoices whose IsFullyPaid is true; any other unmatched id
                    // keeps those where it is false.
                    var isFullyPaid = SelectedFilter.FilterId == /*show fully paid*/3;
                    invoices = filteredInv.Where(x => x.IsFullyPaid == isFullyPaid)
                    .OrderByDescending(x => x.Date)
                    .ThenByDescending(x => x.InvoiceNo)
                    .GroupBy(x => x.FormattedDate)
                    .Select(x => new GroupInvoices<string, Invoice>(
                        x, x.Sum(t => t.PaidAmount), x.Sum(t => t.OwingAmount)))
                    .ToList();
                }
                Invoices.AddRange(invoices);
                IsNoRecords = Invoices.Count == 0;
                HideBusy();
            });

        }

        /// <summary>
        /// Clears the list selection at once so the same row can be tapped again. A non-Invoice
        /// item becomes null and returns inside the try, so the finally block still resets the
        /// navigation flag.
        /// </summary>
        public async Task GoToDetailsPage(ListView listView)
        {
            if (listView.SelectedItem == null)
            {
                return;
            }

            var selectedInvoice = listView.SelectedItem as Invoice;
            listView.SelectedItem = null;

            if (_isInNavigationState)
            {
                return;
            }

            try
            {
                // Shows and hides an empty busy overlay around a 100 ms pause before navigating.
                ShowBusy("");
                await Task.Delay(100);
                HideBusy();
                _isInNavigationState = true;
                if (selectedInvoice == null)
                {
                    return;
                }
                // The invoice is handed over through the navigation parameter service, which must
                // be set before Navigate is called.
                _navParamsService.SelectedInvoice = selectedInvoice;
                _navigationService.For<InvoiceDetailsViewModel>().Navigate(true);
            }
            catch (Exception ex)
            {
                HideBusy();
                ShowMessagePopupAsync(ex.Message, null);
            }
            finally
            {
                _isInNavigationState = false;
            }

        }

        /// <summary>
        /// Without a connection, it shows a dialog whose Try Again action calls this method again
        /// with the same mode, so the check repeats until it passes or the user goes back.
        /// </summary>
        public async  Task GoToNewInvoicePageAsync(bool preBillMode)
        {
            if (!ConnectivityHelper.HasConnection())
            {
                var connectionMessage = string.Format(Res.Res.Common_InternetConnectionRequiredMessageInvoice, Environment.NewLine);
                ShowDialogPopupAsync(connectionMessage, Res.Res.Common_TryAgain, Res.Res.Common_Back,
                    async () =>
                    {
                        await GoToNewInvoicePageAsync(preBillMode);
                    }, null);
                return;
            }
            // AddInvoiceViewModel reads the pre-bill flag from the navigation parameter service,
            // so it is set before navigating.
            _navParamsService.CreatePreBillInvoice = preBillMode;
            _navigationService.For<AddInvoiceViewModel>().Navigate(true);
        }


        /// <summary>
        /// _isDataLoaded is cleared first so that PrepareFilters, if needed here, does not filter
        /// stale data. LoadInvoices then rebuilds the cache unfiltered, and FilterInvoices
        /// reapplies the current picker choices to it.
        /// </summary>
        public Task HandleAsync(DataSyncedMessage message, System.Threading.CancellationToken cancellationToken)
        {
            _isDataLoaded = false;
            if (SelectedFilter == null || SelectedInvoiceStatusFilter == null)
            {
                PrepareFilters();
            }
            LoadInvoices();
            FilterInvoices();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does nothing once data is loaded. Otherwise it shows the overlay and reruns
        /// OnActivateAsync, which loads data if the initial sync is now complete.
        /// </summary>
        public async Task HandleAsync(BackgroundLoadingCompleted message, System.Threading.CancellationToken cancellationToken)
        {
            if (_isDataLoaded)
            {
                return;
            }
            ShowBusy("");
            await Task.Delay(100);
            await OnActivateAsync(cancellationToken);
        }
    }
}

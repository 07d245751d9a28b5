/*
 * Drives the invoice-creation screen, where the user picks a client or client/project and a date
 * range. The view model keeps two sets of entries in step: unbilled time and expense entries found
 * in local data for that selection, and entries newly created from this screen. Adding an entry
 * opens the time or expense page, which sends back an Added…ToInvoiceMessage that moves the entry
 * into an included list. Any change of client or dates clears the included lists and recomputes
 * the unbilled ones. Creating checks the inputs, fills an InvoiceArgs, calls the API, syncs local
 * data and opens the new invoice's details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.API;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using TimeTracker.Models;
using TimeTracker.Res;
using TimeTracker.Services;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// Handles three messages: entries created for this invoice, and items chosen in a picker,
    /// including a client just created by AddClientViewModel.
    /// </summary>
    public class AddInvoiceViewModel : BaseViewModel, IHandle<AddedTimeEntryToInvoiceMessage>, IHandle<AddedExpenseEntryToInvoiceMessage>, IHandle<ItemSelectedFromPickerMessage>
    {
        /// <summary>
        /// Guards the date setters, which run in the constructor before the entry lists exist. It
        /// also makes OnActivateAsync subscribe and load data only once.
        /// </summary>
        private bool _isDataLoaded;
        /// <summary>
        /// Set while the user is on the time or expense page, so picker selections made there do
        /// not change this invoice's client. It is reset on each activation.
        /// </summary>
        private bool _navigatedToNewEntry;
        /// <summary>
        /// The unbilled lists hold matching entries that are not in the included lists. The
        /// included lists hold entries created from this screen, and those are sent to the API by
        /// name with the invoice.
        /// </summary>
        private List<TimeEntry> _unbilledTimeEntries;
        private List<ExpenseEntry> _unbilledExpenses;
        private List<TimeEntry> _includedTimeEntries;
        private List<ExpenseEntry> _includedExpenses;

        public string Title
        {
            get
            {
                return (!IsPreBillMode) ? "Create Finalized Invoice" : "Create Pre-Bill Invoice";
            }
        }

        public Style CreateButtonStyle
        {
            get
            {
                // Green is used for a finalized invoice and orange for a pre-bill invoice.
                return (!IsPreBillMode) ? (Style)Application.Current.Resources["buttonGreenStyle"] : (Style)Application.Current.Resources["buttonOrangeStyle"];
            }
        }

        public bool ShowAddClientProjectButton => Settings.FirmModel.FirmResponse.IsCreateClient;

        public bool HasIncludedTimeEntries
        {
            get
            {
                // The list is null until LoadData runs, so this returns false instead of throwing
                // before activation.
                if (_includedTimeEntries == null)
                {
                    return false;
                }
                return _includedTimeEntries.Count > 0;
            }
        }

        public bool HasIncludedExpenses
        {
            get
            {
                if (_includedExpenses == null)
                {
                    return false;
                }
                return _includedExpenses.Count > 0;
            }
        }

        public string IncludedTimeEntriesInfo
        {
            get
            {
                // When the list is null, the count prints as empty text and the plural word is
                // picked, because null == 1 is false. For 1 entry the singular word is used; for 0
                // or 3 entries, the plural.
                return $"{_includedTimeEntries?.Count} {Res.Res.AddInvoice_newTime} {((_includedTimeEntries?.Count == 1) ? Res.Res.Common_entry : Res.Res.Common_entries)} {Res.Res.AddInvoice_WillBeIncludedInvoice}";
            }
        }

        public string IncludedExpensesInfo
        {
            get
            {
                return $"{_includedExpenses?.Count} {Res.Res.AddInvoice_newExpense} {((_includedExpenses?.Count == 1) ? Res.Res.Common_entry : Res.Res.Common_entries)} {Res.Res.AddInvoice_WillBeIncludedInvoice}";
            }
        }

        public string UnbilledTimeEntriesInfo
        {
            get
            {
                // The format receives the unbilled count (0 before loading) and the firm's
                // client/project label. For example, 5 matching entries put 5 in the first
                // placeholder.
                return string.Format(Res.Res.AddInvoice_OptionallyIncludeTimeEntriesMessage, (_unbilledTimeEntries != null) ? _unbilledTimeEntries.Count : 0, Settings.FirmModel.FirmResponse.ClientProjectLabel);
            }
        }

        public string UnbilledExpensesInfo
        {
            get
            {
                return string.Format(Res.Res.AddInvoice_OptionallyIncludeExpenseEntriesMessage, (_unbilledExpenses != null) ? _unbilledExpenses.Count : 0, Settings.FirmModel.FirmResponse.ClientProjectLabel);
            }
        }

        public bool ShowCustomInvoiceNo => Settings.FirmModel.FirmResponse.IsCustomInvoiceNo;

        private string _invoiceNo;
        public string InvoiceNo
        {
            get
            {
                return _invoiceNo;
            }
            set
            {
                _invoiceNo = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => InvoiceNo);
            }
        }

        private bool _isPreBillMode;
        public bool IsPreBillMode
        {
            get
            {
                return _isPreBillMode;
            }
            set
            {
                // Title and CreateButtonStyle depend on this flag, so their change notices are
                // raised too.
                _isPreBillMode = value;
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(CreateButtonStyle));
                OnPropertyChanged();
                NotifyOfPropertyChange(() => IsPreBillMode);
                NotifyOfPropertyChange(() => Title);
                NotifyOfPropertyChange(() => CreateButtonStyle);
            }
        }

        private InvoiceArgs _invoice;
        public InvoiceArgs Invoice
        {
            get
            {
                return _invoice;
            }
            set
            {
                _invoice = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => Invoice);
            }
        }

        private List<ClientProject> _clients;
        public List<ClientProject> Clients
        {
            get
            {
                return _clients;
            }
            set
            {
                _clients = value;
                NotifyOfPropertyChange(() => Clients);
                OnPropertyChanged(nameof(Clients));
            }
        }

        private bool _isClientSelected;
        public bool IsClientSelected
        {
            get
            {
                return _isClientSelected;
            }
            set
            {
                _isClientSelected = value;
                OnPropertyChanged(nameof(IsClientSelected));
            }
        }

        private ClientProject _selectedClient;
        public ClientProject SelectedClient
        {
            get
            {
                return _selectedClient;
            }
            set
            {
                _selectedClient = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => SelectedClient);
                // IsClientSelected gates AddTimeEntryAsync and AddExpenseEntryAsync. Unlike the
                // date setters, this setter has no _isDataLoaded check, so it may only be set
                // after LoadData has created the lists.
                IsClientSelected = (SelectedClient != null);
                NotifyOfPropertyChange(() => IsClientSelected);
                ClearIncludedEntries();
                UpdateUnbilledEntries();
            }
        }

        private DateTime _selectedFromDate;
        public DateTime SelectedFromDate
        {
            get
            {
                return _selectedFromDate;
            }
            set
            {
                _selectedFromDate = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => SelectedFromDate);
                // This is skipped while the constructor sets the starting range, when the entry
                // lists do not exist yet.
                if (_isDataLoaded)
                {
                    // The included entries are cleared before the unbilled ones are recomputed, so
                    // entries just cleared are offered again in the unbilled list.
                    ClearIncludedEntries();
                    UpdateUnbilledEntries();
                }
            }
        }

        private DateTime _selectedToDate;
        public DateTime SelectedToDate
        {
            get
            {
                return _selectedToDate;
            }
            set
            {
                _selectedToDate = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => SelectedToDate);
                if (_isDataLoaded)
                {
                    ClearIncludedEntries();
                    UpdateUnbilledEntries();
                }
            }
        }

        private bool _isUnbilledTimeEntriesAutoIncluded;
        /// <summary>
        /// When this is off, UpdateUnbilledEntries leaves the unbilled time list empty, and
        /// CreateInvoiceInternalAsync neither counts that list nor asks the API to add unbilled
        /// time.
        /// </summary>
        public bool IsUnbilledTimeEntriesAutoIncluded
        {
            get
            {
                return _isUnbilledTimeEntriesAutoIncluded;
            }
            set
            {
                _isUnbilledTimeEntriesAutoIncluded = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => IsUnbilledTimeEntriesAutoIncluded);
            }
        }

        private bool _isUnbilledExpensesAutoIncluded;
        public bool IsUnbilledExpensesAutoIncluded
        {
            get
            {
                return _isUnbilledExpensesAutoIncluded;
            }
            set
            {
                _isUnbilledExpensesAutoIncluded = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => IsUnbilledExpensesAutoIncluded);
            }
        }

        private List<TimeEntry> _timeEntries;
        public List<TimeEntry> TimeEntries
        {
            get
            {
                return _timeEntries;
            }
            set
            {
                _timeEntries = value;
                NotifyOfPropertyChange(() => TimeEntries);
                OnPropertyChanged(nameof(TimeEntries));
            }
        }

        private List<TimeEntry> _expenses;
        public List<TimeEntry> Expenses
        {
            get
            {
                return _expenses;
            }
            set
            {
                _expenses = value;
                NotifyOfPropertyChange(() => Expenses);
                OnPropertyChanged(nameof(Expenses));
            }
        }

        public AddInvoiceViewModel()
        {
            // The busy indicator stays up from construction until OnActivateAsync hides it.
            ShowBusy("tempdata");
            IsUnbilledTimeEntriesAutoIncluded = true;
            IsUnbilledExpensesAutoIncluded = true;
            // The default range runs from 1 January of the current year to now. Both setters skip
            // recomputing here because _isDataLoaded is still false.
            SelectedFromDate = new DateTime(DateTime.Now.Year, 1, 1);
            SelectedToDate = DateTime.Now;
            Invoice = new InvoiceArgs
            {
                TimeEntries = new List<TimeEntry>(),
                ExpenseEntries = new List<ExpenseEntry>()
            };
            // The pre-bill request is used once: it is read from the shared navigation parameters
            // and then reset, so a later invoice screen defaults to a finalized invoice.
            IsPreBillMode = _navParamsService.CreatePreBillInvoice;
            _navParamsService.CreatePreBillInvoice = false;
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            _navigatedToNewEntry = false;
            HideBusy();
            // Coming back from the time or expense page activates this view model again. The
            // loaded lists and the subscription are kept, so included entries survive, and
            // subscribing happens only on the first activation.
            if (_isDataLoaded)
            {
                return base.OnActivateAsync(cancellationToken);
            }
            _eventAggregator.SubscribeOnPublishedThread(this);
            LoadData();
            return base.OnActivateAsync(cancellationToken);
        }

        private void LoadData()
        {
            // The four lists are created before _isDataLoaded becomes true, because the date and
            // client setters use them from then on.
            _includedTimeEntries = new List<TimeEntry>();
            _includedExpenses = new List<ExpenseEntry>();
            _unbilledTimeEntries = new List<TimeEntry>();
            _unbilledExpenses = new List<ExpenseEntry>();
            List<ClientProject> clientProjects = _dataService.GetActiveClientProjectsForInvoices();
            _dataService.CleanClientProjectsCache();
            foreach (ClientProject clientProject in clientProjects)
            {
                clientProject.CorrectNameToRemoveProjectNameForNewInvoice = true;
            }
            Clients = clientProjects;
            _isDataLoaded = true;
        }

        public void Cancel()
        {
            GoBack();
        }

        /// <summary>
        /// Rebuilds both unbilled lists from local data. An entry is kept if it is unbilled, dated
        /// within the inclusive range and belongs to the selected client. Under an approval process
        /// on a finalized invoice, it must also be approved. For an MLA client/project, it must
        /// belong to that project (0 when there is none). An entry that is already included is
        /// dropped. Example: 3 unbilled entries in range, 1 pending approval and 1 already
        /// included, leave 1 unbilled entry for a finalized invoice. A list stays empty when its
        /// auto-include flag is off.
        /// </summary>
        private void UpdateUnbilledEntries()
        {
            _unbilledTimeEntries.Clear();
            _unbilledExpenses.Clear();
            if (IsUnbilledTimeEntriesAutoIncluded)
            {
                List<TimeEntry> activeTimeEntries = (from x in _dataService.GetActiveTimeEntries()
                                                     where x.BillingStatusId == BillingStatus.UnBilled && x.Date >= SelectedFromDate && x.Date <= SelectedToDate && x.ClientId == SelectedClient?.ClientId
                                                     select x).ToList();
                if (Settings.FirmModel.FirmResponse.IsTimeEntryApprovalProcess && !IsPreBillMode)
                {
                    activeTimeEntries = (from x in activeTimeEntries
                                         where x.TimeEntryStatusId == EntryStatus.Approved
                                         select x).ToList();
                }
                // The project filter applies only to MLA client/projects; for other clients,
                // entries of all the client's projects stay in.
                if (SelectedClient != null && SelectedClient.IsMLA)
                {
                    activeTimeEntries = (from x in activeTimeEntries
                                         where x.ProjectId == ((!SelectedClient.ProjectId.HasValue) ? 0 : SelectedClient.ProjectId.Value)
                                         select x).ToList();
                }
                foreach (TimeEntry item in activeTimeEntries)
                {
                    // Matching by TimeEntryId keeps an entry from being counted twice, once as
                    // included and once as unbilled.
                    if (!_includedTimeEntries.Any((TimeEntry x) => x.TimeEntryId == item.TimeEntryId))
                    {
                        _unbilledTimeEntries.Add(item);
                    }
                }
            }
            if (IsUnbilledExpensesAutoIncluded)
            {
                List<ExpenseEntry> expenses = (from x in _dataService.GetExpenses()
                                               where x.BillingStatusId == BillingStatus.UnBilled && x.Date >= SelectedFromDate && x.Date <= SelectedToDate && x.ClientId == SelectedClient?.ClientId
                                               select x).ToList();
                if (Settings.FirmModel.FirmResponse.IsTimeEntryApprovalProcess && !IsPreBillMode)
                {
                    expenses = (from x in expenses
                                where x.ExpenseEntryStatusId == ExpenseEntryStatus.Approved
                                select x).ToList();
                }
                if (SelectedClient != null && SelectedClient.IsMLA)
                {
                    expenses = (from x in expenses
                                where x.ProjectId == ((!SelectedClient.ProjectId.HasValue) ? 0 : SelectedClient.ProjectId.Value)
                                select x).ToList();
                }
                foreach (ExpenseEntry item2 in expenses)
                {
                    // Expenses are excluded the same way, matched by ExpenseId.
                    if (!_includedExpenses.Any((ExpenseEntry x) => x.ExpenseId == item2.ExpenseId))
                    {
                        _unbilledExpenses.Add(item2);
                    }
                }
            }
            // The info texts read the list counts, so they are notified after both lists are
            // rebuilt.
            NotifyOfPropertyChange(() => UnbilledTimeEntriesInfo);
            NotifyOfPropertyChange(() => UnbilledExpensesInfo);
        }

        private void ClearIncludedEntries()
        {
            // Both lists are cleared together because their entries were created for the previous
            // client and range.
            _includedTimeEntries.Clear();
            _includedExpenses.Clear();
            NotifyOfPropertyChange(() => HasIncludedTimeEntries);
            NotifyOfPropertyChange(() => HasIncludedExpenses);
        }

        public async Task CreateAsync()
        {
            // When offline, a dialog offers to retry by calling this method again, so the
            // connection is checked again each time.
            if (!ConnectivityHelper.HasConnection())
            {
                var messageErrorCanNotCreateInvoice = string.Format(Res.Res.Common_InternetConnectionRequiredMessageInvoice, Environment.NewLine);
                ShowDialogPopupAsync(messageErrorCanNotCreateInvoice, Res.Res.Common_TryAgain, Res.Res.Common_Back, async delegate
                {
                    await CreateAsync();
                });
                return;
            }

            // A null or blank result means success; any other string is the message to show.
            string message = await CreateInvoiceInternalAsync();
            if (string.IsNullOrWhiteSpace(message))
            {
                ShowToastMessage(Res.Res.AddInvoice_SuccessfullyCreated, ToastStatus.Default);
            }
            else
            {
                ShowMessagePopupAsync(message, null);
            }
        }

        /// <summary>
        /// Returns null on success and otherwise the error text for the user. It checks in order:
        /// custom invoice number, client, date range, then that at least one entry would be billed.
        /// Example: 2 included time entries, 0 included expenses, time auto-include on with 3
        /// unbilled, and expense auto-include off give a count of 5, so the invoice is sent.
        /// </summary>
        public async Task<string> CreateInvoiceInternalAsync()
        {
            if (ShowCustomInvoiceNo && string.IsNullOrWhiteSpace(InvoiceNo))
            {
                string message = Res.Res.AddInvoice_PleaseSetInvoiceNumber;
                return message;
            }
            if (SelectedClient == null)
            {
                string message2 = Res.Res.Common_PleaseSelect + " " + Settings.FirmModel.FirmResponse.ClientProjectLabel;
                return message2;
            }
            if (SelectedFromDate > SelectedToDate)
            {
                string message3 = Res.Res.AddInvoice_PleaseSelectValidDateRange;
                return message3;
            }
            int num = _includedTimeEntries.Count + _includedExpenses.Count;
            if (IsUnbilledTimeEntriesAutoIncluded)
            {
                num += _unbilledTimeEntries.Count;
            }
            if (IsUnbilledExpensesAutoIncluded)
            {
                num += _unbilledExpenses.Count;
            }
            if (num == 0)
            {
                string message4 = Res.Res.AddInvoice_DoNotHaveCreateInvoice;
                return message4;
            }
            if (ShowCustomInvoiceNo)
            {
                Invoice.InvoiceNo = InvoiceNo;
            }
            Invoice.ClientId = SelectedClient.ClientId;
            // A client without a project sends project 0, the same value the MLA filter uses.
            Invoice.ProjectId = SelectedClient.ProjectId.GetValueOrDefault();
            Invoice.IsMLA = SelectedClient.IsMLA;
            // The API receives the dates as Unix timestamps made by the DateTimeToUnixTimestamp
            // helper.
            Invoice.FromDate = SelectedFromDate.DateTimeToUnixTimestamp();
            Invoice.ToDate = SelectedToDate.DateTimeToUnixTimestamp();
            Invoice.AddUnbilledTime = IsUnbilledTimeEntriesAutoIncluded;
            Invoice.AddUnbilledExpense = IsUnbilledExpensesAutoIncluded;
            // Copies are sent, so later changes to the included lists do not alter the request
            // object.
            Invoice.TimeEntries = new List<TimeEntry>(_includedTimeEntries);
            Invoice.ExpenseEntries = new List<ExpenseEntry>(_includedExpenses);
            Invoice.InvoiceStatus = (IsPreBillMode ? InvoiceStatus.PreBill : InvoiceStatus.OpenInvoice);
            ShowBusy(Res.Res.AddInvoice_CreatingInvoice);
            AddInvoiceResponse response = await _apiClient.AddInvoiceAsync(Invoice);
            HideBusy();
            // Two failure fields are checked: MessageError when Success is false, then
            // ErrorMessage even when Success is true.
            if (!response.Success)
            {
                return response.MessageError;
            }
            if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                return response.ErrorMessage;
            }
            // From here on the invoice exists on the server. A sync error or exception only
            // returns its message, and the finally block hides the busy indicator on every path.
            try
            {
                ShowBusy(Res.Res.Common_Syncing);
                string syncingError = await _dataService.SyncAsync();
                if (!string.IsNullOrWhiteSpace(syncingError))
                {
                    return syncingError;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                HideBusy();
            }
            // After the sync, the new invoice is read from local data by the returned id and
            // handed to the details page through NavigatedParamsService.
            Invoice invoiceById = _dataService.GetInvoiceById(response.InvoiceId);
            IoC.Get<NavigatedParamsService>().SelectedInvoice = invoiceById;
            // Navigation is not awaited. Returning null tells CreateAsync to show the success
            // toast.
            _navigationService.For<InvoiceDetailsViewModel>().WithParam((InvoiceDetailsViewModel x) => x.IsNewInvoice, true).Navigate(true);
            return null;
        }

        public async Task AddTimeEntryAsync()
        {
            // A client must be chosen first, because the new entry is created for that client.
            if (!IsClientSelected)
            {
                var message = string.Format(Res.Res.AddInvoice_MustBeSelectedBeforeAddNewEntries, Settings.FirmModel.FirmResponse.ClientProjectLabel);
                ShowMessagePopupAsync(message, null);
                return;
            }
            // These shared parameters carry the client and the date range to the entry page.
            _navParamsService.NewEntryForInvoiceParameters = new EntryForInvoiceParamaters
            {
                FromDate = SelectedFromDate,
                ToDate = SelectedToDate,
                Client = SelectedClient
            };
            // This is set before navigating, so HandleAsync ignores picker selections made on the
            // entry page until this view model is activated again.
            _navigatedToNewEntry = true;
            ShowBusy("");
            await Task.Delay(100);
            _navigationService.For<TimeEntryViewModel>().WithParam((TimeEntryViewModel x) => x.IsAddingToInvoiceMode, true).Navigate(true);
        }

        public async Task AddExpenseEntryAsync()
        {
            if (!IsClientSelected)
            {
                var message = string.Format(Res.Res.AddInvoice_MustBeSelectedBeforeAddNewEntries, Settings.FirmModel.FirmResponse.ClientProjectLabel);
                ShowMessagePopupAsync(message, null);
                return;
            }
            _navParamsService.NewEntryForInvoiceParameters = new EntryForInvoiceParamaters
            {
                FromDate = SelectedFromDate,
                ToDate = SelectedToDate,
                Client = SelectedClient
            };
            _navigatedToNewEntry = true;
            ShowBusy("");
            await Task.Delay(100);
            _navigationService.For<ExpenseViewModel>().WithParam((ExpenseViewModel x) => x.IsAddingToInvoiceMode, true).Navigate(true);
        }

        public Task HandleAsync(AddedTimeEntryToInvoiceMessage message, CancellationToken cancellationToken)
        {
            // An entry created on the time page for this invoice joins the included list. The
            // recompute then drops it from the unbilled list.
            _includedTimeEntries.Add(message.NewTimeEntry);
            NotifyOfPropertyChange(() => HasIncludedTimeEntries);
            NotifyOfPropertyChange(() => IncludedTimeEntriesInfo);
            UpdateUnbilledEntries();
            return Task.CompletedTask;
        }

        public Task HandleAsync(AddedExpenseEntryToInvoiceMessage message, CancellationToken cancellationToken)
        {
            // Expense entries follow the same path as time entries, matched by ExpenseId in the
            // recompute.
            _includedExpenses.Add(message.NewExpenseEntry);
            NotifyOfPropertyChange(() => HasIncludedExpenses);
            NotifyOfPropertyChange(() => IncludedExpensesInfo);
            UpdateUnbilledEntries();
            return Task.CompletedTask;
        }

        public Task HandleAsync(ItemSelectedFromPickerMessage message, CancellationToken cancellationToken)
        {
            // Ignored while the user is on a new-entry page, where a picker may choose a client
            // for that entry instead.
            if (_navigatedToNewEntry)
            {
                return Task.CompletedTask;
            }
            if (message.Item is ClientProject)
            {
                ClientProject client = message.Item as ClientProject;
                // A client just created by AddClientViewModel also arrives here and becomes the
                // selection.
                SelectedClient = client;
                ClearIncludedEntries();
                UpdateUnbilledEntries();
            }
            return Task.CompletedTask;
        }
    }
}

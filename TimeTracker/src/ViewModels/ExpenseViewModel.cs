/*
 * Edits one expense entry: the fields load once on first activation, either from the invoice
 * parameters or from the entry opened from the list. Saving checks the required fields, then
 * writes them into a new entry or straight into Expense. In invoice mode the entry is only
 * published to the invoice. Otherwise, when online, the entry is sent to the service, the receipt
 * uploaded under the returned id, the data synced and a sync message published. Amount text is
 * parsed leniently, so unreadable amounts count as zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using Xamarin.Essentials;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of an expense entry (its view: Views/ExpenseView): a new one (from the menu, or
    /// with IsAddingToInvoiceMode for the invoice being made), or Expense from the expense list.
    /// Client, type and cost are required; the receipt, a picture file, is sent after the entry.
    /// </summary>
    public partial class ExpenseViewModel : BaseViewModel
    {
        /// <summary>
        /// Loads only once, so coming back from the camera or picker keeps what the user typed.
        /// </summary>
        private bool _isDataLoaded;

        public bool IsAddingToInvoiceMode { get; set; }

        /// <summary>The entry opened from the list; null for a new one.</summary>
        public ExpenseEntry Expense { get; set; }

        public string Title => Expense == null ? Res.Res.Expense_NewExpenseEntry : Res.Res.Expense_ExpenseEntry;

        /// <summary>
        /// Needs a signed-in firm in Settings.FirmModel.
        /// </summary>
        public string ClientLabel => Settings.FirmModel.FirmResponse.ClientProjectLabel;

        public List<ClientProject> Clients { get; private set; }
        public ClientProject SelectedClient { get; set; }
        public List<ExpenseType> ExpenseTypes { get; private set; }
        public ExpenseType SelectedExpenseType { get; set; }
        public DateTime Date { get; set; } = DateTime.Today;
        public string Quantity { get; set; } = "1";
        public string Cost { get; set; }
        public string Tax { get; set; }
        public string Description { get; set; }
        public bool IsReimbursable { get; set; }

        /// <summary>The picture chosen as receipt (a file on the device), sent when the entry is saved.</summary>
        public string ReceiptPath { get; set; }

        /// <summary>
        /// A newly picked file wins over the attachment name already stored on the entry.
        /// </summary>
        public string ReceiptName => ReceiptPath != null ? Path.GetFileName(ReceiptPath) : Expense?.AttachmentFileName;

        /// <summary>
        /// Recomputed on each read. For example, quantity "2", cost "10,5" and tax "1" give 22.00,
        /// formatted in the current culture. Unreadable fields add 0.
        /// </summary>
        public string TotalCost => (Parse(Quantity) * Parse(Cost) + Parse(Tax)).ToString("N2");

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            if (_isDataLoaded)
                return;
            _isDataLoaded = true;
            var invoice = _navParamsService.NewEntryForInvoiceParameters;
            // In invoice mode the only client offered is the invoice's.
            Clients = IsAddingToInvoiceMode ? new List<ClientProject> { invoice.Client } : _dataService.GetActiveClientProjects();
            ExpenseTypes = _dataService.GetExpenseTypes();
            if (IsAddingToInvoiceMode)
            {
                SelectedClient = invoice.Client;
                // A new entry for the invoice is dated the invoice's end date.
                Date = invoice.ToDate.Date;
            }
            else if (Expense != null)
                Show(Expense);
            // The menu is told of the page only outside invoice mode.
            if (!IsAddingToInvoiceMode)
                await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.Expense));
        }

        private void Show(ExpenseEntry expense)
        {
            // A missing project counts as 0, so a client-only entry matches the client-only item.
            // With no match the field stays empty and Check asks for it.
            SelectedClient = Clients.FirstOrDefault(x => x.ClientId == expense.ClientId && (x.ProjectId ?? 0) == (expense.ProjectId ?? 0));
            SelectedExpenseType = ExpenseTypes.FirstOrDefault(x => x.ExpenseTypeId == expense.ExpenseTypeId);
            Date = expense.Date;
            Quantity = expense.Quantity.ToString(CultureInfo.CurrentCulture);
            Cost = expense.Cost.ToString(CultureInfo.CurrentCulture);
            // A zero tax shows as an empty field.
            Tax = expense.Tax == 0 ? null : expense.Tax.ToString(CultureInfo.CurrentCulture);
            Description = expense.Description;
            IsReimbursable = expense.IsReimbursable;
        }

        /// <summary>A picture from the device's storage or camera, as the user chooses.</summary>
        public async Task AttachReceiptAsync()
        {
            var choice = await UserDialogs.Instance.ActionSheetAsync(Res.Res.Expense_ChooseExistingImageCaptureNewImage, Res.Res.Common_Cancel, null, null,
                Res.Res.Expense_NewImage, Res.Res.Expense_ExistingImage);
            var capture = choice == Res.Res.Expense_NewImage;
            // Cancel or dismissing the sheet leaves the receipt as it was.
            if (!capture && choice != Res.Res.Expense_ExistingImage)
                return;
            try
            {
                // A null photo means the user backed out of the picker. A thrown error shows the
                // camera or storage message depending on which was chosen.
                var photo = capture ? await MediaPicker.CapturePhotoAsync() : await MediaPicker.PickPhotoAsync();
                if (photo != null)
                    ReceiptPath = photo.FullPath;
            }
            catch (Exception)
            {
                ShowMessagePopupAsync(capture ? Res.Res.Expense_PhoneCameraNotCompatible : Res.Res.Expense_PhoneStorageNotCompatible);
            }
        }

        public void RemoveAttachment()
        {
            ReceiptPath = null;
        }

        public async Task SaveAsync()
        {
            var message = Check();
            if (message != null)
            {
                ShowMessagePopupAsync(message);
                return;
            }
            // A new entry gets a non-negative ReferenceId from the tick count. An existing entry
            // is the list's own object, so the values below are written into it before the save is
            // known to succeed.
            var entry = Expense == null ? new ExpenseEntry { ReferenceId = Environment.TickCount & int.MaxValue, EmployeeId = Settings.UserId } : Expense;
            entry.ClientId = SelectedClient.ClientId;
            entry.ProjectId = SelectedClient.ProjectId;
            entry.ExpenseTypeId = SelectedExpenseType.ExpenseTypeId;
            entry.ExpenseDate = Date.Date.DateTimeToUnixTimestamp();
            entry.Quantity = Parse(Quantity);
            entry.Cost = Parse(Cost);
            entry.Tax = Parse(Tax);
            // Same formula as TotalCost, but unrounded.
            entry.TotalCost = entry.Quantity * entry.Cost + entry.Tax;
            entry.Description = Description;
            entry.IsReimbursable = IsReimbursable;

            // An entry for the invoice being made goes with the invoice.
            if (IsAddingToInvoiceMode)
            {
                // No connection check or service call: the invoice receives the entry itself.
                await _eventAggregator.PublishOnUIThreadAsync(new AddedExpenseEntryToInvoiceMessage(entry));
                GoBack();
                return;
            }
            if (!ConnectivityHelper.HasConnection())
            {
                ShowMessagePopupAsync(Res.Res.Expenses_ExpenseOfflineModeMessage);
                return;
            }

            ShowBusy(Res.Res.Common_Saving);
            var response = await _apiClient.AddExpenseEntriesAsync(entry);
            var saved = response.ExpenseEntries?.FirstOrDefault();
            // ShowMessagePopupAsync also hides the loading popup. The message is the service's
            // error, else the returned entry's error, else a generic one.
            if (!response.Success || saved == null || saved.ErrorId != 0)
            {
                ShowMessagePopupAsync(!response.Success ? response.MessageError : saved?.ErrorMessage ?? Res.Res.Expense_ErrorAddingExpenseResponse);
                return;
            }
            // The receipt goes only after the entry exists, under its returned ExpenseId. If the
            // upload fails, the entry is already saved.
            if (ReceiptPath != null)
            {
                UploadImagesExpenseResponse upload;
                using (var stream = File.OpenRead(ReceiptPath))
                    upload = await _apiClient.UploadImagesExpenseAsync(saved.ExpenseId, Path.GetFileName(ReceiptPath), stream);
                if (!upload.Success)
                {
                    ShowMessagePopupAsync(Res.Res.Expense_ErrorAttachingReceipt);
                    return;
                }
            }
            // The entry is saved even when the sync fails, so the success toast comes first and
            // the sync error follows it.
            var syncError = await _dataService.SyncAsync();
            HideBusy();
            await _eventAggregator.PublishOnUIThreadAsync(new DataSyncedMessage());
            ShowToastMessage(Res.Res.Common_SuccessfullyUpdated, ToastStatus.Success);
            if (!string.IsNullOrEmpty(syncError))
                ShowMessagePopupAsync(syncError);

            // From the list it goes back; the menu's new entry starts again empty.
            if (Expense != null)
                GoBack();
            else
            {
                // Client and date stay selected for the next entry; the other fields reset.
                Quantity = "1";
                Cost = Tax = Description = ReceiptPath = null;
                SelectedExpenseType = null;
            }
        }

        /// <summary>The first required field missing (client, type, quantity, cost), or null.</summary>
        public string Check()
        {
            if (SelectedClient == null)
                return Res.Res.Common_PleaseSelect + " " + ClientLabel;
            if (SelectedExpenseType == null)
                return Res.Res.Expense_PleaseSelectExpenseType;
            // Quantity must parse to more than zero, while cost only has to be non-blank.
            if (Parse(Quantity) <= 0)
                return Res.Res.Expense_PleaseEnterQuantity;
            if (string.IsNullOrWhiteSpace(Cost))
                return Res.Res.Expense_PleaseEnterCost;
            return null;
        }

        private static decimal Parse(string text)
        {
            // Commas become dots and parsing is invariant, so "1,5" reads as 1.5. Text that still
            // fails, such as "1.234,5" (it becomes "1.234.5"), or null, gives 0.
            return decimal.TryParse(text?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }
    }
}

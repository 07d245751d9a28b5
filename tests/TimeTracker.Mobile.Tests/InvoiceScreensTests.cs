using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using TimeTracker.Models;
using TimeTracker.ViewModels;
using TimeTrackerApi;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>Invoices: made from unbilled entries, shown as PDF, finalized, deleted, paid by card (declined).</summary>
    [Collection("Service")]
    public class InvoiceScreensTests : AppScreens
    {
        public InvoiceScreensTests(ServiceFixture service) : base(service)
        {
        }

        /// <summary>
        /// Expenses of Acme, then a pre-bill of Acme's unbilled expenses (finalized from its details, as a
        /// finalized invoice takes only approved entries where the firm approves them): its details.
        /// </summary>
        private static async Task<InvoiceDetailsViewModel> NewInvoiceAsync(bool preBill, params string[] costs)
        {
            // Each cost becomes one Travel expense of quantity 1 for Acme, so the invoice total is
            // the sum of the costs; for example, 12.50 + 30 = 42.50.
            foreach (var cost in costs)
                await AddExpenseAsync("Travel", "1", cost);
            var page = await OpenAsync(NavigationMenuPage.Invoices);
            // Tap matches only the method name before '(', and the quoted argument is passed on
            // through Caliburn's message parameters.
            await Tap(page, "GoToNewInvoicePageAsync('true')");
            // Current is the Add Invoice page opened by the tap, and it holds a single client
            // picker.
            var client = Find<Controls.SearchPickerControl>(Current).Single();
            client.SelectedItem = client.Items.Single(c => c.Name == "Acme");
            Find<Switch>(Current).First().IsToggled = false; // expenses only
            await Tap(Current, "CreateAsync");
            // PdfPath is set only once the details have produced the PDF, so waiting for it
            // prevents reading a file that does not exist yet.
            await Until(() => Current.BindingContext is InvoiceDetailsViewModel details && details.PdfPath != null);
            if (!preBill)
                await Tap(Current, "ChangeStatusAsync");
            return (InvoiceDetailsViewModel)Current.BindingContext;
        }

        /// <summary>
        /// PDF text strings are written in parentheses, which is why the asserted fragments include
        /// them.
        /// </summary>
        private static string Pdf(InvoiceDetailsViewModel details) => File.ReadAllText(details.PdfPath);

        private Store Store => (Store)Service.StandIn.Services.GetService(typeof(Store));

        [Fact]
        public void An_invoice_made_from_unbilled_expenses_shows_its_pdf_and_is_finalized() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Invoices);
            var details = await NewInvoiceAsync(true, "12.50", "30");
            Assert.Contains("(Pre-Bill Invoice 1001)", Pdf(details));
            // The PDF view control is pointed at the file's file URI.
            Assert.Equal(new System.Uri(details.PdfPath).AbsoluteUri, ((UrlWebViewSource)Find<Controls.PdfViewControl>(Current).Single().Source).Url);
            Assert.Contains("(Total           42.50 EUR)", Pdf(details));
            // After the menu navigation, only the invoice list sits beneath the details page.
            Assert.Equal(new[] { "InvoicesView", "InvoiceDetailsView" }, Stack.Select(p => p.GetType().Name));

            await Tap(Current, "ChangeStatusAsync");
            Assert.True(details.Invoice.IsFinalized);
            // Finalizing keeps the number 1001 and drops the "Pre-Bill" title.
            Assert.Contains("(Invoice 1001)", Pdf(details));

            await Current.Navigation.PopAsync();
            // The invoices are grouped; Single().Single() asserts that there is one group holding
            // one invoice.
            var invoice = ((InvoicesViewModel)Current.BindingContext).Invoices.Single().Single();
            Assert.Equal(("1001", "Acme", 42.5m, InvoiceStatus.Finalized), (invoice.InvoiceNo, invoice.ClientName, invoice.InvoiceAmount, invoice.InvoiceStatus));
            // In a grouped list, cell 0 is the group heading, so cell 1 is the invoice row.
            var row = Cells(Find<ListView>(Current).Single())[1];
            // Nothing has been paid yet, so the row shows 0% paid and the whole 42.50 still owing.
            Assert.Equal(new[] { "0%", "Acme", "0 time and 2 expense entries", invoice.FormattedDate + " #1001", "€42.50", "Paid", "€0.00", "Owing", "€42.50" },
                Find<Label>(row).Select(l => l.Text));
            // Taps group 0, item 0, which reopens the details and produces the PDF again.
            Find<ListView>(Current).Single().NotifyRowTapped(0, 0, null);
            await Until(() => Current.BindingContext is InvoiceDetailsViewModel shown && shown.PdfPath != null);
            Assert.Contains("(Invoice 1001)", Pdf((InvoiceDetailsViewModel)Current.BindingContext));
        });

        [Fact]
        public void A_deleted_draft_gives_its_entries_back_to_the_next_invoice() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Invoices);
            await NewInvoiceAsync(true, "20");
            // Deleting the draft from its details returns to the list, which the next assert
            // expects to be empty.
            await Tap(Current, "DeleteAsync");

            Assert.True(((InvoicesViewModel)Current.BindingContext).IsNoRecords);
            await Tap(Current, "GoToNewInvoicePageAsync('true')");
            var add = (AddInvoiceViewModel)Current.BindingContext;
            add.SelectedClient = add.Clients.Single();
            // The count 1 shows that the deleted draft's single expense is counted as unbilled
            // again.
            Assert.Contains("invoice. 1 will not", add.UnbilledExpensesInfo);
        });

        [Fact]
        public void A_deleted_expense_is_not_offered_to_a_new_invoice() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.ManageMyExpenses);
            await AddExpenseAsync("Travel", "1", "20");
            await AddExpenseAsync("Meals", "1", "5");
            var list = await OpenAsync(NavigationMenuPage.ManageMyExpenses);
            var expenses = (ExpensesViewModel)list.BindingContext;
            // Both new expenses are still pending, so the Pending filter lists them.
            expenses.SelectedStatus = expenses.Statuses.Single(s => s.Status == ExpenseEntryStatus.Pending);
            // Only the check box in the cell at index 1 is ticked, so exactly one of the two
            // expenses is deleted.
            Find<CheckBox>(Cells(Find<ListView>(list).Single())[1]).Single().IsChecked = true;
            await Tap(list, "Delete");

            await Tap(await OpenAsync(NavigationMenuPage.Invoices), "GoToNewInvoicePageAsync('true')");
            var add = (AddInvoiceViewModel)Current.BindingContext;
            add.SelectedClient = add.Clients.Single(c => c.Name == "Acme");
            // Two expenses were added and one was deleted, so the unbilled count is 1 rather than
            // 2.
            Assert.Contains("invoice. 1 will not", add.UnbilledExpensesInfo);
        });

        [Fact]
        public void A_card_payment_is_declined_and_the_invoice_stays_owing() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Invoices);
            var details = await NewInvoiceAsync(false, "25");
            await Tap(Current, "ProcessPayment");
            // Find walks the logical tree in order, so First is the card number entry and Last is
            // the security code entry.
            Find<Controls.ExEntry>(Current).First().Text = "4000000000000002";
            Find<Controls.MonthPickerControl>(Current).Single().SelectedItem = "12";
            Find<Controls.YearPickerControl>(Current).Single().SelectedIndex = 2;
            Find<Controls.ExEntry>(Current).Last().Text = "123";
            await Tap(Current, "NextAsync");
            // The owing amount is the 25 expense of the finalized invoice.
            Assert.Equal("25.00", ((ReviewPaymentInfoViewModel)Current.BindingContext).OwingAmount);

            await Tap(Current, "PayAsync");
            Assert.Equal(Invoices.Declined, await ShownMessage());
            Assert.Equal(25m, Expenses.Number(Store.Firms[101].List("invoices").Single().Data, "OwingAmount"));
            Assert.Equal(25m, Expenses.Number(Store.Firms[101].List("paymentattempts").Single().Data, "Amount"));
        });

        [Fact]
        public void The_amount_to_pay_must_be_above_zero_and_not_above_what_is_owed() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Invoices);
            await NewInvoiceAsync(false, "25");
            await Tap(Current, "ProcessPayment");
            // Pressing Next with every card field empty is rejected before the amount page opens.
            await Tap(Current, "NextAsync");
            Assert.Equal(Res.Res.AddProject_FieldCannotBeEmpty, await ShownMessage());
            var card = (InputCreditCardViewModel)Current.BindingContext;
            (card.CardNumber, card.ExpiryMonth, card.ExpiryYear, card.CVC) = ("4242424242424242", 1, 2030, "999");
            await Tap(Current, "NextAsync");

            var amount = Find<Controls.ExEntry>(Current).Single();
            amount.Text = "0";
            await Tap(Current, "PayAsync");
            // Zero is rejected at the lower bound.
            Assert.Equal(Res.Res.ReviewPaymentInfo_AmountPayNotBeZero, await ShownMessage());
            // 25.01 is one cent above the 25 owed, so it trips the balance-due check.
            amount.Text = "25.01";
            await Tap(Current, "PayAsync");
            Assert.Equal(Res.Res.ReviewPaymentInfo_AmountPayBalanceDue, await ShownMessage());
        });

        [Fact]
        public void An_invoice_needs_a_client_with_unbilled_entries() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Invoices);
            await Tap(Current, "GoToNewInvoicePageAsync('false')");
            await Tap(Current, "CreateAsync");
            // With no client chosen, Create is stopped by the message naming Client.
            Assert.Equal(Res.Res.Common_PleaseSelect + " Client", await ShownMessage());
            ((AddInvoiceViewModel)Current.BindingContext).SelectedClient = ((AddInvoiceViewModel)Current.BindingContext).Clients.Single();
            await Tap(Current, "CreateAsync");
            Assert.Equal(Res.Res.AddInvoice_DoNotHaveCreateInvoice, await ShownMessage());
        });

        [Fact]
        public void A_time_entry_added_by_hand_is_offered_again_after_the_dates_change() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Invoices);
            await Tap(Current, "GoToNewInvoicePageAsync('true')");
            var add = (AddInvoiceViewModel)Current.BindingContext;
            add.SelectedClient = add.Clients.Single(c => c.Name == "Acme");
            // The time entry is added from within Add Invoice: an activity is picked through the
            // search picker, 1 is entered in the first entry field, and the entry is saved.
            await Tap(Current, "AddTimeEntryAsync");
            await Until(() => Current is Views.TimeEntryView);
            await Tap(Current, "OpenActivityPicker");
            await Until(() => Current is Views.SearchPickerView);
            Find<ListView>(Current).First().SelectedItem = ((SearchPickerViewModel)Current.BindingContext).Items.First();
            await Until(() => Current is Views.TimeEntryView);
            Find<Controls.ExEntry>(Current).First().Text = "1";
            await Tap(Current, "SaveAsync");
            await Until(() => add.HasIncludedTimeEntries);

            // Reads the first number in the unbilled time entries text.
            int Unbilled() => int.Parse(System.Text.RegularExpressions.Regex.Match(add.UnbilledTimeEntriesInfo, @"\d+").Value);
            var unbilled = Unbilled();
            // Moving the start date back one day is expected to raise that count by one.
            add.SelectedFromDate = add.SelectedFromDate.AddDays(-1);
            Assert.Equal(unbilled + 1, Unbilled());
        });

        /// <summary>"Fully paid" fixes the status filter to finalized; "pre-bill" sets the payment filter back to all.</summary>
        [Fact]
        public void The_paid_filters_list_paid_finalized_invoices_and_a_pre_bill_choice_resets_them() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Invoices);
            await NewInvoiceAsync(false, "25");
            await NewInvoiceAsync(false, "10");
            using (var http = new HttpClient())
                (await http.PostAsJsonAsync(Service.StandIn.Urls.First() + "/stub/firms/101/invoices/1/payments", new { amount = 25 })).EnsureSuccessStatusCode();
            await ((MasterViewModel)Application.Current.MainPage.BindingContext).SyncDataAsync();
            var page = await OpenAsync(NavigationMenuPage.Invoices);
            var list = (InvoicesViewModel)page.BindingContext;

            string Shown() => string.Join(",", list.Invoices.SelectMany(g => g).Select(i => i.InvoiceNo));
            // Newest first: 1002 is listed before 1001.
            Assert.Equal("1002,1001", Shown());
            // Filter 3 keeps only the fully paid invoice and locks the status filter to Finalized,
            // as the next assert checks.
            list.SelectedFilter = list.Filters.Single(f => f.FilterId == 3);
            await Until(() => Shown() == "1001");
            Assert.Equal((InvoiceStatus.Finalized, false), (list.SelectedInvoiceStatusFilter.InvoiceStatus.Value, list.IsInvoiceStatusPickerEnabled));
            list.SelectedFilter = list.Filters.Single(f => f.FilterId == 1);
            // Filter 1 leaves only 1002, the one still owing.
            await Until(() => Shown() == "1002");
            // Choosing Pre-Bill in the status filter is expected to reset the payment filter to id
            // 0 and disable that picker.
            list.SelectedInvoiceStatusFilter = list.InvoiceStatusFilters.Single(f => f.InvoiceStatus == InvoiceStatus.PreBill);
            Assert.Equal((0, false), (list.SelectedFilter.FilterId, list.IsPaymentStatusFilterEnabled));
        });
    }
}

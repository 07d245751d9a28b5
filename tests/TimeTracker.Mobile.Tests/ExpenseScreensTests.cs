/*
 * Drives the expense screens end to end on the UI thread. Each test starts the app on a menu page,
 * fills pickers and entries found in the page tree, and triggers view-model commands by name. It
 * then checks the message shown, the view model or the service's store. Entries saved earlier in a
 * test are checked later in the same test, on the personal or the team list, so the steps depend
 * on each other. Team tests tick rows through the list's check boxes and move the ticked entries
 * between the pending, approved and rejected status views.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using FormsHeadlessPlatform;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>Expenses: a new one with its receipt, the user's list, the team's approval.</summary>
    [Collection("Service")]
    public class ExpenseScreensTests : AppScreens
    {
        /// <summary>
        /// Passes the collection's shared service fixture to the base class.
        /// </summary>
        public ExpenseScreensTests(ServiceFixture service) : base(service)
        {
        }

        [Fact]
        public void An_expense_without_cost_is_refused_and_one_with_cost_and_receipt_is_listed() => OnUiThread(async () =>
        {
            var page = await StartAsync(NavigationMenuPage.Expense);
            var pickers = Find<Controls.SearchPickerControl>(page).ToList();
            pickers[0].SelectedItem = pickers[0].Items.First(i => i.Name == "Acme");
            pickers[1].SelectedItem = pickers[1].Items.First(i => i.Name == "Travel");
            var entries = Find<Controls.ExEntry>(page).ToList();
            // The first entry is the quantity; the quantity test sets it to 0 to get that message.
            // With no cost yet, the save stops on the cost message.
            entries[0].Text = "2";
            await Tap(page, "SaveAsync");
            Assert.Equal(Res.Res.Expense_PleaseEnterCost, await ShownMessage());

            // The totals below fit quantity times cost plus the third entry: 2 × 12.50 + 3 = 28,
            // and after the cost becomes 20, 2 × 20 + 3 = 43.
            entries[1].Text = "12.50";
            entries[2].Text = "3";
            // The headless device returns this path when an image is picked, so the file must
            // exist before the receipt is attached.
            HeadlessDevice.Photo = Path.Combine(Service.Folder, "receipt.jpg");
            File.WriteAllBytes(HeadlessDevice.Photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 });
            // Picks the existing-image option from the sheet; the view model keeps only the file
            // name, not the folder.
            await TapAndChoose(page, "AttachReceiptAsync", Res.Res.Expense_ExistingImage);
            Assert.Equal("receipt.jpg", ((ExpenseViewModel)page.BindingContext).ReceiptName);
            await Tap(page, "SaveAsync");

            page = await OpenAsync(NavigationMenuPage.ManageMyExpenses);
            // The list is grouped, so exactly one group holding one entry is expected, and a new
            // entry starts as pending.
            var expense = ((ExpensesViewModel)page.BindingContext).Expenses.Single().Single();
            Assert.Equal(("Acme", "Travel", 28m, "receipt.jpg", ExpenseEntryStatus.Pending),
                (expense.ClientName, expense.ExpenseTypeName, expense.TotalCost, expense.AttachmentFileName, expense.ExpenseEntryStatusId));
            // Reads the attachment directly from firm 101's store, to prove that the receipt's
            // bytes were uploaded and not just its name.
            var file = Service.StandIn.Services.GetService(typeof(TimeTrackerApi.Store)) is TimeTrackerApi.Store store
                ? store.Firms[101].List("expensefiles").Single().Data : null;
            Assert.Equal("/9j/4A==", (string)file["Content"]);

            // Tapping the first row of the first group opens the saved entry in the expense screen
            // for editing.
            Find<ListView>(page).Single().NotifyRowTapped(0, 0, null);
            await Until(() => Current is Views.ExpenseView);
            // The cost comes back reformatted, so "12.50" now reads "12.5".
            Assert.Equal("12.5", Find<Controls.ExEntry>(Current).ElementAt(1).Text);
            Find<Controls.ExEntry>(Current).ElementAt(1).Text = "20";
            await Tap(Current, "SaveAsync");
            // After the save the screen is back on the list, whose single group total is
            // recomputed from the new cost.
            Assert.Equal(43m, ((ExpensesViewModel)Current.BindingContext).Expenses.Single().TotalCost);
        });

        [Fact]
        public void Team_expenses_ticked_under_pending_are_approved() => OnUiThread(async () =>
        {
            // The default user also manages the team, so the expense added here shows up under
            // team expenses with that user's name.
            await StartAsync(NavigationMenuPage.ManageMyExpenses);
            await AddExpenseAsync("Meals", "1", "30");
            var page = await OpenAsync(NavigationMenuPage.ManageTeamExpenses);
            var team = (ExpensesViewModel)page.BindingContext;
            Assert.True(team.IsTeamManaging);

            team.SelectedStatus = team.Statuses.Single(s => s.Status == ExpenseEntryStatus.Pending);
            // Row 0 is the day's box and row 1 is the entry itself, whose first label carries the
            // employee name.
            var cells = Cells(Find<ListView>(page).Single());
            Assert.Equal("Anna Muster", Find<Label>(cells[1]).First().Text);
            Find<CheckBox>(cells[1]).Single().IsChecked = true;
            // For a pending entry, approve and reject are offered but revert is not.
            Assert.True(team.AllowApprove && team.AllowReject && !team.AllowRevert);
            await Tap(page, "ApproveExpenseEntriesAsync");

            // Approved entries leave the pending view and appear under approved with their cost.
            Assert.Empty(team.Expenses);
            team.SelectedStatus = team.Statuses.Single(s => s.Status == ExpenseEntryStatus.Approved);
            Assert.Equal(30m, team.Expenses.Single().TotalCost);
        });

        /// <summary>The list loads every entry from the service: the full sync loads none, the sync only later ones.</summary>
        [Fact]
        public void Team_expenses_saved_before_the_devices_first_sync_are_listed() => OnUiThread(async () =>
        {
            // A second employee saves the entry. The second start signs in as the default user,
            // who must see it in the team list.
            await StartAsync(NavigationMenuPage.ManageMyExpenses, "ben@example.com");
            await AddExpenseAsync("Meals", "1", "30");
            await Task.Delay(1000);

            var team = (ExpensesViewModel)(await StartAsync(NavigationMenuPage.ManageTeamExpenses)).BindingContext;
            Assert.Equal(("Ben Beispiel", 30m), (team.Expenses.Single().Single().EmployeeName, team.Expenses.Single().TotalCost));
        });

        [Fact]
        public void An_expense_asks_for_client_type_and_quantity_before_the_cost() => OnUiThread(async () =>
        {
            var page = await StartAsync(NavigationMenuPage.Expense);
            var pickers = Find<Controls.SearchPickerControl>(page).ToList();
            await Tap(page, "SaveAsync");
            // Each save reports only the first missing field, in the order client, expense type,
            // quantity.
            Assert.Equal(Res.Res.Common_PleaseSelect + " Client", await ShownMessage());
            pickers[0].SelectedItem = pickers[0].Items.First();
            await Tap(page, "SaveAsync");
            Assert.Equal(Res.Res.Expense_PleaseSelectExpenseType, await ShownMessage());
            pickers[1].SelectedItem = pickers[1].Items.First();
            // A quantity of 0 counts as missing.
            Find<Controls.ExEntry>(page).First().Text = "0";
            await Tap(page, "SaveAsync");
            Assert.Equal(Res.Res.Expense_PleaseEnterQuantity, await ShownMessage());
        });

        /// <summary>A day's box ticks its entries; rejected ones go back to pending.</summary>
        [Fact]
        public void A_days_team_expenses_are_rejected_together_and_reverted_to_pending() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.ManageMyExpenses);
            // Two pending entries saved on the same day form one group.
            await AddExpenseAsync("Meals", "1", "30");
            await AddExpenseAsync("Travel", "1", "5");
            var page = await OpenAsync(NavigationMenuPage.ManageTeamExpenses);
            var team = (ExpensesViewModel)page.BindingContext;
            team.SelectedStatus = team.Statuses.Single(s => s.Status == ExpenseEntryStatus.Pending);
            // Ticking the day's box ticks both entries, so the ticked total is 30 + 5 = 35.
            Find<CheckBox>(Cells(Find<ListView>(page).Single())[0]).Single().IsChecked = true;
            Assert.Equal(35m, team.Expenses.Single().Where(e => e.IsChecked).Sum(e => e.TotalCost));
            await Tap(page, "RejectExpenseEntriesAsync");

            team.SelectedStatus = team.Statuses.Single(s => s.Status == ExpenseEntryStatus.Rejected);
            // Both rejected entries land in one group under rejected.
            Assert.Equal(2, team.Expenses.Single().Count);
            // Row 1 is the first entry only. For a rejected entry, revert and approve are offered
            // and reject is not.
            Find<CheckBox>(Cells(Find<ListView>(page).Single())[1]).Single().IsChecked = true;
            Assert.True(team.AllowRevert && team.AllowApprove && !team.AllowReject);
            await Tap(page, "RevertExpenseEntriesAsync");
            team.SelectedStatus = team.Statuses.Single(s => s.Status == ExpenseEntryStatus.Pending);
            // Only the reverted entry returns to pending; the other one stays rejected.
            Assert.Single(team.Expenses.Single());
        });
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using FormsHeadlessPlatform;
using Rg.Plugins.Popup.Services;
using TimeTracker.Popups;
using TimeTracker.ViewModels;
using TimeTracker.Views;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>
    /// The app as the README's host example starts it, against a fresh REST stand-in, driven the way
    /// taps would (for the expense, invoice and project screens).
    /// </summary>
    public abstract class AppScreens : IDisposable
    {
        protected readonly ServiceFixture Service;
        private readonly Application _fixtureApp = Application.Current;
        private readonly Func<Type, string, object> _fixtureIoC = IoC.GetInstance;

        protected AppScreens(ServiceFixture service)
        {
            Service = service;
            service.StartStandIn();
            HeadlessDevice.DataFolder = service.Folder;
            Settings.IsUserSignedIn = false;
            Settings.AccessToken = null;
            Settings.HasSeveralFirms = false;
            App.EnableMultiTimers = false;
        }

        public void Dispose()
        {
            IoC.GetInstance = _fixtureIoC;
            Application.Current = _fixtureApp;
        }

        /// <summary>
        /// Runs the test on one thread that takes every continuation, as a phone's UI thread does:
        /// the app's awaits come back to it, so pages are never changed from two threads at once.
        /// </summary>
        protected static void OnUiThread(Func<Task> test)
        {
            var queue = new BlockingCollection<(SendOrPostCallback, object)>();
            Exception failure = null;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new UiContext(queue));
                var task = test();
                while (!task.IsCompleted)
                    if (queue.TryTake(out var item, 50))
                        item.Item1(item.Item2);
                failure = task.Exception?.InnerException;
            });
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(1)))
                throw new TimeoutException("The app did not finish within a minute.");
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        private sealed class UiContext : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback, object)> _queue;
            public UiContext(BlockingCollection<(SendOrPostCallback, object)> queue) => _queue = queue;
            public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));
        }

        /// <summary>new App() shown, the user (Anna) signed in on the login server's form, firm 101 tapped (Anna's choice), the menu's entry tapped.</summary>
        protected async Task<Page> StartAsync(NavigationMenuPage entry, string email = "anna@example.com")
        {
            HeadlessPlatform.LoadApplication(new App());
            HeadlessDevice.Browser.UserName = email;
            HeadlessDevice.Browser.Password = "Secret123!";
            ((LoginView)Current).FindByName<Button>("SignIn").SendClicked();
            if (email.StartsWith("anna"))
            {
                await Until(() => Current is FirmSelectView view && Find<ListView>(view).Single().ItemsSource != null);
                TapRow(Find<ListView>(Current).Single(), i => i.Firm.FirmId == 101);
            }
            await Until(() => Application.Current.MainPage is MasterView && Application.Current.MainPage.Navigation.ModalStack.Count == 0);
            return await OpenAsync(entry);
        }

        protected static async Task<Page> OpenAsync(NavigationMenuPage entry)
        {
            var shown = Current;
            TapRow(Find<ListView>(((FlyoutPage)Application.Current.MainPage).Flyout).Single(), i => i.Page == entry);
            // Opened once the menu has dropped the pages before it, after the screen's activation (its loading).
            await Until(() => Current != shown && Stack.Count == 1);
            return Current;
        }

        /// <summary>A new expense of Acme through the menu's Add Expense: type, quantity and cost typed, saved.</summary>
        protected static async Task AddExpenseAsync(string type, string quantity, string cost)
        {
            var page = await OpenAsync(NavigationMenuPage.Expense);
            var pickers = Find<Controls.SearchPickerControl>(page).ToList();
            pickers[0].SelectedItem = pickers[0].Items.First(i => i.Name == "Acme");
            pickers[1].SelectedItem = pickers[1].Items.First(i => i.Name == type);
            var entries = Find<Controls.ExEntry>(page).ToList();
            entries[0].Text = quantity;
            entries[1].Text = cost;
            await Tap(page, "SaveAsync");
        }

        /// <summary>The page shown: the top of the menu's detail (or of the app's navigation).</summary>
        protected static Page Current
        {
            get
            {
                var page = Application.Current.MainPage is FlyoutPage flyout ? flyout.Detail : Application.Current.MainPage;
                return page is NavigationPage navigation ? navigation.CurrentPage : page;
            }
        }

        protected static IReadOnlyList<Page> Stack => ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack;

        protected static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        protected static IEnumerable<T> Find<T>(Element root) where T : Element
        {
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                if (child is T match)
                    yield return match;
                foreach (var inner in Find<T>(child))
                    yield return inner;
            }
        }

        protected static void TapRow(ListView list, Func<dynamic, bool> match) =>
            list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().FindIndex(i => match(i)), null);

        /// <summary>The cells of a list (day headings and rows of a grouped one), made from its templates as the list shows them.</summary>
        protected static List<Cell> Cells(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
                return items.Cast<Cell>().ToList();
            return Enumerable.Range(0, items.Count).Select(items.GetGroup).SelectMany(g => new[] { g.HeaderContent }.Concat(g.Cast<Cell>())).ToList();
        }

        /// <summary>Runs the action the element's cm:Message.Attach names, as its tap does, and waits for it.</summary>
        protected static async Task Tap(Element root, string action)
        {
            var element = Find<Element>(root).First(e => (Message.GetAttach(e) ?? "").Contains(action));
            var result = Parser.Parse(element, Message.GetAttach(element)).Single(m => m.MethodName == action.Split('(')[0]).Invoke();
            if (result is Task task)
                await task;
        }

        /// <summary>Taps the action and answers the action sheet it opens with the button, as the user would.</summary>
        protected static async Task TapAndChoose(Element root, string action, string button)
        {
            var sheets = HeadlessPlatform.Services.ActionSheets;
            var count = sheets.Count;
            var tap = Tap(root, action);
            await Until(() => sheets.Count > count);
            sheets.Last().SetResult(button);
            await tap;
        }

        /// <summary>The text of the message popup shown, which the user closes.</summary>
        protected static async Task<string> ShownMessage()
        {
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is MessagePopup);
            var popup = (MessagePopup)PopupNavigation.Instance.PopupStack.Last();
            await PopupNavigation.Instance.PopAsync();
            return popup.LblMessage.Text;
        }
    }
}

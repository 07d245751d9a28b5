// Stand-in for Acr.UserDialogs: alerts, confirms, prompts and action sheets through the current page's
// Display* methods; loading, progress and toasts as modal pages pushed on the current page.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null);
        void Toast(string title, TimeSpan? dismissTimer = null);
        void ShowLoading(string title = null);
        void HideLoading();
        IProgressDialog Progress(string title = null);
    }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        int PercentComplete { get; set; }
    }

    public enum InputType { Default, Name, Number, Email, Password }

    /// <summary>What the user answered a prompt: OK or not, and the text entered.</summary>
    public class PromptResult
    {
        public PromptResult(bool ok, string text) { Ok = ok; Text = text; }
        public bool Ok { get; }
        public string Text { get; }
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new FormsUserDialogs();
    }

    public class FormsUserDialogs : IUserDialogs
    {
        private Page loadingPage;
        // Taken while a toast's timer looks at the modal stack and while a loading page is taken out of it.
        private readonly object modalLock = new object();

        /// <summary>The page on top: the last modal page, else the top of the navigation stack.</summary>
        protected virtual Page CurrentPage
        {
            get
            {
                var page = Application.Current?.MainPage
                    ?? throw new InvalidOperationException("No page is shown.");
                while (true)
                {
                    if (page.Navigation.ModalStack.LastOrDefault() is Page modal && modal != page)
                        page = modal;
                    else if (page is FlyoutPage flyout)
                        page = flyout.Detail;
                    else if (page is NavigationPage navigation && navigation.CurrentPage != null)
                        return navigation.CurrentPage;
                    else
                        return page;
                }
            }
        }

        /// <summary>
        /// The cancelToken is ignored in this stub, unlike Acr.UserDialogs, where cancelling the
        /// token dismisses the open dialog. The same holds for every method here that takes one.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayAlert(title, message, okText ?? "OK"));
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayAlert(title, message, okText ?? "OK", cancelText ?? "Cancel"));
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayActionSheet(title, cancel, destructive, buttons));
        }

        public async Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null)
        {
            // The inputType is ignored in this stub, so the keyboard never changes. In
            // Acr.UserDialogs it sets the input kind, for example numeric or password.
            var text = await Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayPromptAsync(title, message, okText ?? "OK", cancelText ?? "Cancel", placeholder));
            return new PromptResult(text != null, text);
        }

        /// <summary>Shows the text on a modal page for the given time (3 seconds by default).</summary>
        public void Toast(string title, TimeSpan? dismissTimer = null)
        {
            // In this stub a toast is a modal page pushed over the current page, unlike
            // Acr.UserDialogs, which shows a native toast that does not cover the page.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var toast = new ContentPage { Content = new Label { Text = title, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.End, Margin = 20 } };
                await CurrentPage.Navigation.PushModalAsync(toast, false);
                Device.StartTimer(dismissTimer ?? TimeSpan.FromSeconds(3), () =>
                {
                    // The toast's own navigation: the page it was shown over may have gone meanwhile.
                    // Under a page shown after it (loading), it waits until that one is gone.
                    lock (modalLock)
                    {
                        var navigation = toast.Navigation;
                        if (navigation.ModalStack.LastOrDefault() == toast)
                            navigation.PopModalAsync(false);
                        return navigation.ModalStack.Contains(toast) && navigation.ModalStack.LastOrDefault() != toast;
                    }
                });
            });
        }

        public void ShowLoading(string title = null)
        {
            // In this stub loading is a pushed modal page rather than the library's native loading
            // overlay.
            ShowLoadingPage(new Label { Text = title }, null);
        }

        public void HideLoading()
        {
            var page = loadingPage;
            loadingPage = null;
            if (page == null || Application.Current?.MainPage == null)
                return;
            // Wherever it stands: the pages shown after it (a message, a toast) go with it and come back.
            lock (modalLock)
            {
                var navigation = Application.Current.MainPage.Navigation;
                var fromLoading = navigation.ModalStack.SkipWhile(p => p != page).ToList();
                foreach (var _ in fromLoading)
                    navigation.PopModalAsync(false);
                foreach (var above in fromLoading.Skip(1))
                    navigation.PushModalAsync(above, false);
            }
        }

        public IProgressDialog Progress(string title = null)
        {
            var label = new Label { Text = title };
            var bar = new ProgressBar();
            ShowLoadingPage(label, bar);
            return new ProgressDialog(this, label, bar);
        }

        private void ShowLoadingPage(Label label, ProgressBar bar)
        {
            HideLoading();
            var layout = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { new ActivityIndicator { IsRunning = true }, label } };
            if (bar != null)
                layout.Children.Add(bar);
            loadingPage = new ContentPage { Content = layout };
            CurrentPage.Navigation.PushModalAsync(loadingPage, false);
        }

        private class ProgressDialog : IProgressDialog
        {
            private readonly FormsUserDialogs owner;
            private readonly Label label;
            private readonly ProgressBar bar;
            private int percent;
            private string title;

            public ProgressDialog(FormsUserDialogs owner, Label label, ProgressBar bar)
            {
                this.owner = owner;
                this.label = label;
                this.bar = bar;
                title = label.Text;
            }

            public string Title
            {
                get => title;
                set
                {
                    title = value;
                    Device.BeginInvokeOnMainThread(() => label.Text = value);
                }
            }

            public int PercentComplete
            {
                get => percent;
                set
                {
                    percent = Math.Max(0, Math.Min(100, value));
                    Device.BeginInvokeOnMainThread(() => bar.Progress = percent / 100.0);
                }
            }

            public void Dispose() => owner.HideLoading();
        }
    }
}

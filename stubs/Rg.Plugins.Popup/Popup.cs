// Stand-in for Rg.Plugins.Popup: a PopupPage is a ContentPage; PopupNavigation pushes and pops
// popups as modal pages of the application's main page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public PopupPage()
        {
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.5);
        }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    using Rg.Plugins.Popup.Pages;

    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Contracts;
    using Rg.Plugins.Popup.Pages;

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; set; } = new ModalPopupNavigation();
    }

    public class ModalPopupNavigation : IPopupNavigation
    {
        private readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        private static INavigation Navigation =>
            (Application.Current?.MainPage ?? throw new InvalidOperationException("No page is shown.")).Navigation;

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            // This stub shows each popup as a modal page of the main page, so it lands on
            // Navigation.ModalStack, whereas the library draws popups in its own platform layer
            // outside the modal stack.
            await Device.InvokeOnMainThreadAsync(() => Navigation.PushModalAsync(page, animate));
        }

        /// <summary>Closes the topmost popup.</summary>
        public async Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                throw new IndexOutOfRangeException("No popup is open.");
            stack.RemoveAt(stack.Count - 1);
            await Device.InvokeOnMainThreadAsync(() => Navigation.PopModalAsync(animate));
        }
    }
}

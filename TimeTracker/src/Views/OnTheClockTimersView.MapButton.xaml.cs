using System;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TimeTracker.Helpers;
using ContextMenu;
using TimeTracker.Models;
using TimeTracker.Controls;

namespace TimeTracker.Views
{
    public partial class OnTheClockTimersView : ContentPage
    {
        private static DataTemplate CreateViewMapButtonTemplate()
        {
            // The factory runs once per templated item, so each item gets its own button whose
            // bindings resolve against that item's binding context.
            return new DataTemplate(() =>
            {
                var button = new Button();
                button.Padding = new Thickness(3d, 2d);
                // Caliburn.Micro routes the Clicked event to OpenIndividualMapAsync, passing the
                // clicked button itself as $source.
                button.SetValue(global::Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "[Event Clicked] = [Action OpenIndividualMapAsync($source)]");
                button.SetBinding(VisualElement.BackgroundColorProperty, new Binding("StatusColor"));
                // Binding "." stores the whole bound item on the button, so it can be reached from
                // the $source button.
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                button.CornerRadius = 0;
                button.FontAttributes = FontAttributes.Bold;
                button.FontSize = 12d;
                button.Text = "View Map";
                button.TextColor = Color.White;
                button.WidthRequest = 80d;
                return button;
            });
        }
    }
}

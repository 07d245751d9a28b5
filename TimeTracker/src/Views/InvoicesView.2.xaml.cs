/*
 * Defines the invoices page, whose constructor only loads the layout declared in its XAML markup.
 */
using System.ComponentModel;
using Acr.UserDialogs;
using Caliburn.Micro;
using TimeTracker.Services;
using TimeTracker.Services.Data;
using TimeTracker.ViewModels;
using Xamarin.Forms;

namespace TimeTracker.Views
{
    [DesignTimeVisible(false)]
    public partial class InvoicesView : ContentPage
    {
        public InvoicesView()
        {
            // Named elements from the XAML stay null until this call runs.
            InitializeComponent();
        }
    }
}

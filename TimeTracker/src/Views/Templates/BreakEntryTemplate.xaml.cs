/*
 * Code-behind whose constructor only builds the view's UI from its compiled XAML markup.
 */
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views.Templates {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BreakEntryTemplate : ContentView {
		public BreakEntryTemplate() {
			InitializeComponent();
		}
	}
}

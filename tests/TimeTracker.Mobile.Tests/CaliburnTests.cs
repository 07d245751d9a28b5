/*
 * Tests Caliburn.Micro's message binding and view lookup as the app's views use them, on the
 * headless platform, without starting the app. A small view model records what its methods
 * receive, so each test can check which method ran and with what argument. The tests cover a
 * control's button that reaches the page's view model even though its own binding context differs,
 * the long [Event]=[Action] syntax with a quoted argument converted to the parameter type, errors
 * for an unknown method and for malformed text, and the candidate view names for a view model.
 */
using System;
using System.Linq;
using Caliburn.Micro.Xamarin.Forms;
using FormsHeadlessPlatform;
using TimeTracker.Controls;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    public class CaliburnTests
    {
        public CaliburnTests()
        {
            // xUnit builds a new instance for each test, so the headless platform is initialized
            // before every test.
            HeadlessPlatform.Init();
        }

        /// <summary>A page view model as the schedule screen has it, called from the shift cards' buttons.</summary>
        public class ScheduleLikeViewModel
        {
            /// <summary>
            /// Both fields stay null until their method runs, which lets a test tell whether a
            /// handler was called at all.
            /// </summary>
            public object DetailsSource;
            public bool? PreBillMode;

            public void GoToDetailsPage(Button source) => DetailsSource = source;

            public void GoToNewInvoicePageAsync(bool preBillMode) => PreBillMode = preBillMode;
        }

        [Fact]
        public void ShiftControl_button_calls_the_page_view_model_with_itself_as_source()
        {
            var viewModel = new ScheduleLikeViewModel();
            var shift = new ShiftControl();
            var page = new ContentPage { BindingContext = viewModel, Content = new StackLayout { Children = { shift } } };
            // Inside the schedule list the card's own binding context is the shift, which has no such method.
            shift.BindingContext = new { DurationLabel = "8:00 - 16:00" };

            var button = FindButton(shift);
            ((IButtonController)button).SendClicked();

            // $source resolves to the button that raised the event, and the call lands on the
            // page's view model.
            Assert.Same(button, viewModel.DetailsSource);
        }

        [Fact]
        public void Long_form_names_the_event_and_a_quoted_argument_is_converted_to_the_parameter_type()
        {
            var viewModel = new ScheduleLikeViewModel();
            var button = new Button { BindingContext = viewModel };
            // Clicking raises only the Clicked handler, which converts the quoted 'false' to the
            // bool parameter; the Focused handler is not run by a click.
            Message.SetAttach(button, "[Event Clicked] = [Action GoToNewInvoicePageAsync('false')]; [Event Focused] = [Action GoToDetailsPage($source)]");

            ((IButtonController)button).SendClicked();
            Assert.False(viewModel.PreBillMode);
            Assert.Null(viewModel.DetailsSource);

            // A message written without [Event] takes the Button's default Clicked event, and
            // parameters keep their raw text such as $source.
            var messages = Parser.Parse(button, "[Event ItemTapped] = [Action SelectFirmAsync($source)]; GoBack");
            Assert.Equal(new[] { "ItemTapped:SelectFirmAsync($source)", "Clicked:GoBack()" },
                messages.Select(m => $"{m.EventName}:{m.MethodName}({string.Join(",", m.Parameters)})"));
        }

        [Fact]
        public void A_method_no_binding_context_has_and_a_malformed_message_are_errors()
        {
            var button = new Button { BindingContext = new ScheduleLikeViewModel() };
            Message.SetAttach(button, "OpenIndividualMapAsync($source)");
            // The binding context has no such method, so the click throws instead of doing
            // nothing.
            Assert.Throws<InvalidOperationException>(() => ((IButtonController)button).SendClicked());
            // An [Action] with no method name is rejected while parsing.
            Assert.Throws<FormatException>(() => Parser.Parse(button, "[Event Clicked] = [Action ]"));
        }

        [Fact]
        public void View_of_a_view_model_is_found_by_name()
        {
            // Two candidate names come back in this order: the View suffix first, then Page.
            Assert.Equal(new[] { "TimeTracker.Views.Common.UpdateAppView", "TimeTracker.Views.Common.UpdateAppPage" },
                ViewLocator.TransformName("TimeTracker.ViewModels.Common.UpdateAppViewModel"));
        }

        /// <summary>
        /// Depth-first search that returns the first Button found, or null.
        /// </summary>
        private static Button FindButton(Element element)
        {
            if (element is Button button)
                return button;
            return ((IElementController)element).LogicalChildren.Select(FindButton).FirstOrDefault(b => b != null);
        }
    }
}

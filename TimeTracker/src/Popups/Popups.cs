/*
 * Two popups built on BasePopup: each constructor fills the message and button texts and hides the
 * base's single- and multi-line inputs. DialogPopup stores the caller's action and, on OK, awaits
 * it before ApplyInternalAsync.
 */
using System;
using System.Threading.Tasks;

namespace TimeTracker.Popups
{
    /// <summary>A message with one button that closes it.</summary>
    public class MessagePopup : BasePopup
    {
        public MessagePopup(string message, string okText)
        {
            LblMessage.Text = message;
            BtnOK.Text = okText;
            // Only OK remains, so the popup acts as a plain notice.
            BtnCancel.IsVisible = false;
            InputText.IsVisible = false;
            MultiInputText.IsVisible = false;
        }
    }

    /// <summary>A question with two buttons; okAction runs before the popup closes on OK.</summary>
    public class DialogPopup : BasePopup
    {
        private readonly Func<Task> _okAction;

        public DialogPopup(string message, string okText, string cancelText, Func<Task> okAction)
        {
            _okAction = okAction;
            LblMessage.Text = message;
            BtnOK.Text = okText;
            BtnCancel.Text = cancelText;
            InputText.IsVisible = false;
            MultiInputText.IsVisible = false;
        }

        public override async void ApplyAsync(object sender, EventArgs args)
        {
            // A null action skips straight to ApplyInternalAsync; if the action throws,
            // ApplyInternalAsync is not reached.
            if (_okAction != null)
                await _okAction();
            await ApplyInternalAsync();
        }
    }
}

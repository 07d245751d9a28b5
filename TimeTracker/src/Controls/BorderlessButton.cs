using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A Button the platform renderers draw without the native border.</summary>
    public class BorderlessButton : Button
    {
    }
}

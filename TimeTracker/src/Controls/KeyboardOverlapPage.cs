using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A page whose content a platform renderer moves above the on-screen keyboard; without one a plain ContentPage.</summary>
    public class KeyboardOverlapPage : ContentPage
    {
    }
}

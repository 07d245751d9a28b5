// Stand-in for Xamarin.Forms.PancakeView: a ContentView with rounded corners and a border, drawn
// by a Xamarin.Forms Frame that holds the content.
using Xamarin.Forms;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius), propertyChanged: (b, o, n) => ((PancakeView)b).UpdateFrame());

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null, propertyChanged: (b, o, n) => ((PancakeView)b).OnBorderChanged((Border)o, (Border)n));

        private readonly Frame frame = new Frame { HasShadow = false, Padding = 0, BackgroundColor = Color.Transparent, IsClippedToBounds = true };

        public PancakeView()
        {
            ControlTemplate = new ControlTemplate(() =>
            {
                frame.Content = new ContentPresenter();
                return frame;
            });
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Border Border
        {
            get => (Border)GetValue(BorderProperty);
            set => SetValue(BorderProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Border != null)
                SetInheritedBindingContext(Border, BindingContext);
        }

        private void OnBorderChanged(Border oldBorder, Border newBorder)
        {
            if (oldBorder != null)
                oldBorder.PropertyChanged -= OnBorderPropertyChanged;
            if (newBorder != null)
            {
                SetInheritedBindingContext(newBorder, BindingContext);
                newBorder.PropertyChanged += OnBorderPropertyChanged;
            }
            UpdateFrame();
        }

        private void OnBorderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => UpdateFrame();

        /// <summary>The frame takes the largest corner radius and the border colour.</summary>
        private void UpdateFrame()
        {
            var radius = CornerRadius;
            // The library rounds each corner with its own radius, but a Frame has only one. A
            // CornerRadius of 0,0,20,20 therefore gives all four corners 20 here.
            frame.CornerRadius = (float)System.Math.Max(System.Math.Max(radius.TopLeft, radius.TopRight), System.Math.Max(radius.BottomLeft, radius.BottomRight));
            // The library draws the border at Border.Thickness. The frame only shows the colour at
            // its platform's border width, so any thickness above 0 looks the same.
            frame.BorderColor = Border != null && Border.Thickness > 0 ? Border.Color : Color.Default;
        }
    }

    public class Border : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), Color.Default);

        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public int Thickness
        {
            get => (int)GetValue(ThicknessProperty);
            set => SetValue(ThicknessProperty, value);
        }
    }
}

/*
 * A calendar day cell with bindable size, corner radius, label style and a schedule-month mode
 * flag. Tapping the cell publishes a day-tapped message through the event aggregator resolved from
 * the IoC container; outside schedule-month mode it then marks the bound day as selected.
 */
using Caliburn.Micro;
using System;
using TimeTracker.Messages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.Plugin.Calendar.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayView : ContentView
    {
        /// <summary>
        /// Defaults to false and binds one way.
        /// </summary>
        public static readonly BindableProperty ScheduleMonthTabModeProperty = BindableProperty.Create("ScheduleMonthTabMode", typeof(bool), typeof(Calendar), false, BindingMode.OneWay);
        public bool ScheduleMonthTabMode
        {
            get { return (bool)GetValue(ScheduleMonthTabModeProperty); }
            set
            {
                // The setter skips storing and notifying when the value is unchanged; the other
                // setters follow the same pattern.
                if (ScheduleMonthTabMode == value) return;
                SetValue(ScheduleMonthTabModeProperty, value);
                OnPropertyChanged(nameof(ScheduleMonthTabMode));
            }
        }

        /// <summary>
        /// Defaults to 40.
        /// </summary>
        public static readonly BindableProperty DayViewSizeProperty = BindableProperty.Create("DayViewSize", typeof(double), typeof(DayView), 40.0);
        public double DayViewSize
        {
            get { return (double)GetValue(DayViewSizeProperty); }
            set
            {
                if (DayViewSize == value) return;
                SetValue(DayViewSizeProperty, value);
                OnPropertyChanged(nameof(DayViewSize));
            }
        }

        /// <summary>
        /// Defaults to 20.
        /// </summary>
        public static readonly BindableProperty DayViewCornerRadiusProperty = BindableProperty.Create("DayViewCornerRadius", typeof(float), typeof(DayView), 20f);
        public float DayViewCornerRadius
        {
            get { return (float)GetValue(DayViewCornerRadiusProperty); }
            set
            {
                if (DayViewCornerRadius == value) return;
                SetValue(DayViewCornerRadiusProperty, value);
                OnPropertyChanged(nameof(DayViewCornerRadius));
            }
        }

        public static readonly BindableProperty DaysLabelStyleProperty =BindableProperty.Create("DaysLabelStyle", typeof(Style), typeof(DayView), default(Style));
        public Style DaysLabelStyle
        {
            get { return (Style)GetValue(DaysLabelStyleProperty); }
            set
            {
                // Uses the static object.Equals, so a null current or new style compares without
                // throwing.
                if (Equals(DaysLabelStyle, value)) return;
                SetValue(DaysLabelStyleProperty, value);
                OnPropertyChanged(nameof(DaysLabelStyle));
            }
        }

        internal DayView()
        {
            // Loads the XAML that is compiled in through the XamlCompilation attribute.
            InitializeComponent();
        }

        void OnTapped(object sender, EventArgs e)
        {
            // A tap does nothing unless the binding context is a DayModel; a null context is
            // ignored.
            if (!(BindingContext is Models.DayModel dayModel)) return;
            // The message carries the tapped date and the current mode, with false as its third
            // argument.
            IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(new CalendarDayTappedMessage(dayModel.Date, ScheduleMonthTabMode, false));

            // In schedule-month mode the selection is left untouched; otherwise this handler only
            // ever sets it to true and never clears it.
            if (ScheduleMonthTabMode) return;
            dayModel.IsSelected = true;
        }
    }
}

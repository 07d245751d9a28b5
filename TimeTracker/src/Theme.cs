/*
 * A fixed palette of static read-only Xamarin.Forms colours, each built once from a "#RRGGBB"
 * string when the class is first used. Several names hold the same value but are separate fields,
 * so changing one leaves its twins as they are.
 */
using Xamarin.Forms;

namespace TimeTracker
{
    /// <summary>The app's colours, read by code and by XAML through x:Static.</summary>
    public static class Theme
    {
        public static readonly Color COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR = Color.FromHex("#4A4A4A");
        /// <summary>
        /// Same value as COLOR_GRAY_BASE.
        /// </summary>
        public static readonly Color COLOR_GROUPED_LIST_ITEM_LABELS_DIVIDER_COLOR = Color.FromHex("#C8C8C8");
        /// <summary>
        /// Same value as COLOR_SCAN_CREDIT_CARD_BACKGROUND. Editing one does not change the other.
        /// </summary>
        public static readonly Color COLOR_PAGE_HEADER = Color.FromHex("#425163");
        public static readonly Color COLOR_PAGE_BACKGROUND = Color.FromHex("#F2F2F2");
        public static readonly Color COLOR_TEXT_GRAY = Color.FromHex("#8E8E8E");
        /// <summary>
        /// Footer, subheader background and grouped list header background all share this value,
        /// each in its own field.
        /// </summary>
        public static readonly Color COLOR_PAGE_FOOTER = Color.FromHex("#E6E7E8");
        public static readonly Color COLOR_TEXT_GRAY_DARK = Color.FromHex("#545454");
        public static readonly Color COLOR_SUBHEADER_BACKGROUND = Color.FromHex("#E6E7E8");
        public static readonly Color COLOR_FIRM_BACKGROUND_LIST_SEPARATOR = Color.FromHex("#D8D8D8");
        public static readonly Color COLOR_TEXT_BLACK = Color.FromHex("#000000");
        public static readonly Color COLOR_GROUPED_LIST_HEADER_BACKGROUND = Color.FromHex("#E6E7E8");
        /// <summary>
        /// The same red is used by COLOR_BUTTON_RED and COLOR_STATUS_REJECTED.
        /// </summary>
        public static readonly Color COLOR_ERROR_TEXT_RED = Color.FromHex("#D0021B");
        /// <summary>
        /// Same orange as COLOR_STATUS_PENDING.
        /// </summary>
        public static readonly Color COLOR_BUTTON_ORANGE = Color.FromHex("#F5A623");
        public static readonly Color COLOR_TEXT_BLUE = Color.FromHex("#2F80ED");
        public static readonly Color COLOR_LEFT_BAR_BACKGROUND_GREEN = Color.FromHex("#2E7D32");
        public static readonly Color COLOR_LEFT_BAR_BACKGROUND = Color.FromHex("#30394A");
        public static readonly Color COLOR_BUTTON_RED = Color.FromHex("#D0021B");
        /// <summary>
        /// The same green is used by COLOR_STATUS_APPROVED and COLOR_GREEN.
        /// </summary>
        public static readonly Color COLOR_BUTTON_GREEN = Color.FromHex("#7ED321");
        /// <summary>
        /// The same grey is used by COLOR_STATUS_CANCELED and COLOR_NUMBER_GRAY.
        /// </summary>
        public static readonly Color COLOR_BEING_INVOICE = Color.FromHex("#9B9B9B");
        public static readonly Color COLOR_TEXT_GREEN = Color.FromHex("#417505");
        public static readonly Color COLOR_STATUS_PENDING = Color.FromHex("#F5A623");
        public static readonly Color COLOR_STATUS_SUBMITTED = Color.FromHex("#4A90E2");
        public static readonly Color COLOR_STATUS_REJECTED = Color.FromHex("#D0021B");
        public static readonly Color COLOR_STATUS_APPROVED = Color.FromHex("#7ED321");
        public static readonly Color COLOR_STATUS_CANCELED = Color.FromHex("#9B9B9B");
        public static readonly Color COLOR_SCAN_CREDIT_CARD_BACKGROUND = Color.FromHex("#425163");
        public static readonly Color COLOR_NUMBER_GRAY = Color.FromHex("#9B9B9B");
        public static readonly Color COLOR_GREEN = Color.FromHex("#7ED321");
        public static readonly Color COLOR_GRAY_BASE = Color.FromHex("#C8C8C8");
        public static readonly Color COLOR_DISABLED = Color.FromHex("#BDBDBD");
        public static readonly Color COLOR_BROWN = Color.FromHex("#8B572A");
    }
}

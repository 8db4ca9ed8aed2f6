/*
 * Collects typed elements from the WPF visual tree and measures how wide a control's text renders,
 * so callers can tell when it no longer fits.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace elvitro
{
    public class WPFUIHelper
    {
        /// <summary>
        /// Walks depth-first, adding each child before its own subtree, so parents come before
        /// their descendants. The starting object itself is never included, and elements not yet in
        /// the visual tree are not found.
        /// </summary>
        public static List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T frameworkElement)
                    childList.Add(frameworkElement);

                childList.AddRange(GetChildObjects<T>(child));
            }

            return childList;
        }

        public static bool IsTextTrimmed(TextBox textbox)
        {
            Typeface typeface = new Typeface(textbox.FontFamily, textbox.FontStyle, textbox.FontWeight, textbox.FontStretch);
            FormattedText formattedText = new FormattedText(textbox.Text, Thread.CurrentThread.CurrentCulture, textbox.FlowDirection, typeface, textbox.FontSize, textbox.Foreground, VisualTreeHelper.GetDpi(textbox).PixelsPerDip);

            // Compares against the declared Width. When Width is unset it is NaN, so the
            // comparison is false.
            return formattedText.Width > textbox.Width;
        }

        public static bool IsTextBlockTrimmed(TextBlock textbox)
        {
            if (textbox == null)
            {
                return false;
            }

            // Uses ActualWidth, which stays 0 before layout, so any text with a positive width
            // counts as trimmed until the block is measured.
            return GetTextWidth(textbox) > textbox.ActualWidth;
        }

        public static double GetTextWidth(TextBlock textbox)
        {
            if (textbox == null)
            {
                return 0;
            }

            Typeface typeface = new Typeface(textbox.FontFamily, textbox.FontStyle, textbox.FontWeight, textbox.FontStretch);
            // Measures in device-independent units, using the current thread's culture and the
            // block's own DPI scale.
            FormattedText formattedText = new FormattedText(textbox.Text, Thread.CurrentThread.CurrentCulture, textbox.FlowDirection, typeface, textbox.FontSize, textbox.Foreground, VisualTreeHelper.GetDpi(textbox).PixelsPerDip);
            return formattedText.Width;
        }


    }
}

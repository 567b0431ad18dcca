/*
 * Attached property for ListBoxItem: setting it to true hooks the parent ListBox's
 * SelectionChanged, and setting it to false unhooks it. On each selection the handler scrolls the
 * ListBox to the selected item.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltrain.View
{
    /// <summary>
    /// Helper class for scrolling the selected ListBoxItem into view inside the ListBox.
    /// </summary>
    public static class ListBoxItemBehavior
    {
        #region Dependency Properties and their Wrappers

        /// <summary>
        /// Defaults to false, and the change callback runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty IsScrollIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached("IsScrollIntoViewWhenSelected", typeof(bool)
                , typeof(ListBoxItemBehavior), new PropertyMetadata(false, OnIsScrollIntoViewWhenSelectedChanged));
        public static bool GetIsScrollIntoViewWhenSelected(ListBoxItem listBoxItem)
        {
            return (bool)listBoxItem.GetValue(IsScrollIntoViewWhenSelectedProperty);
        }
        public static void SetIsScrollIntoViewWhenSelected(ListBoxItem listBoxItem, bool value)
        {
            listBoxItem.SetValue(IsScrollIntoViewWhenSelectedProperty, value);
        }

        #endregion

        private static void OnIsScrollIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // Targets other than ListBoxItem are ignored.
            ListBoxItem item = depObj as ListBoxItem;
            if (item == null)
                return;
            if (e.NewValue is bool == false)
                return;

            // The item's Parent is cast to ListBox, so the property has to be set on an item whose
            // direct parent is the ListBox.
            if ((bool)e.NewValue)
                ((ListBox)item.Parent).SelectionChanged += OnListBoxItemSelected;
            else
                ((ListBox)item.Parent).SelectionChanged -= OnListBoxItemSelected;
        }

        /// <summary>
        /// The parameter is typed as RoutedEventArgs, and the method still fits SelectionChanged
        /// because SelectionChangedEventArgs derives from it.
        /// </summary>
        private static void OnListBoxItemSelected(object sender, RoutedEventArgs e)
        {
            /* Note: only the original source is processed (and not the bubbled up events),
             * because OnListBoxItemSelected method will be registered to all containers */
            if (!object.ReferenceEquals(sender, e.OriginalSource))
                return;

            // Only a ListBoxItem origin gets scrolled to; any other origin is ignored.
            ListBoxItem item = e.OriginalSource as ListBoxItem;
            if (item != null)
                ((ListBox)item.Parent).ScrollIntoView(item);
        }
    }
}

/*
 * Code-behind for the main page: it keeps the chosen list entry scrolled into view, and it
 * navigates to the about and system map pages by relative URI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Caltrain
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            // Setting SelectedIndex from the item's position keeps the index and the item in step
            // before the scroll.
            listBox.SelectedIndex = listBox.Items.IndexOf(listBox.SelectedItem);
            // Layout is refreshed first so ScrollIntoView works from current item positions.
            listBox.UpdateLayout();
            listBox.ScrollIntoView(listBox.SelectedItem);
        }

        private void about_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }

        private void systemMap_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SystemMap.xaml", UriKind.Relative));
        }
    }
}

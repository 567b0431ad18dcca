/*
 * Code-behind for a page whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Caltrain {
    public partial class About : PhoneApplicationPage {
        public About() {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a system map page whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Caltrain
{
    public partial class SystemMap : PhoneApplicationPage
    {
        public SystemMap()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;

namespace MultOptionDataFilter
{
    /// <summary>
    /// The filter editors beside the list of sample items.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}

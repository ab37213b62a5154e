using System.Windows;

namespace MultOptionDataFilter
{
    /// <summary>
    /// Starts the program with MainWindow (StartupUri in App.xaml).
    /// </summary>
    public partial class App : Application
    {
    }
}

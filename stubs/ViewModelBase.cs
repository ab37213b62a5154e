// Stand-in for Telerik UI for WPF's ViewModelBase: property-change notification only.
using System.ComponentModel;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Base of view models that raise PropertyChanged through OnPropertyChanged.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

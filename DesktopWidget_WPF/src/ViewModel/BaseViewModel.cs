/*
 * Base view model whose OnPropertyChanged tells bindings to reread a property. A null name means
 * every property.
 */
using System.ComponentModel;

namespace DesktopWidget_WPF.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

// Stand-in for the CSharp.Framework library.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CSharp.Framework.ViewModels
{
    /// <summary>
    /// Base of view models that tell bindings about changed properties.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty name tells bindings that every property changed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Base for bindable models: SetProperty stores a value and raises PropertyChanged only when it
 * differs under the type's default equality, returning whether it changed. CallerMemberName
 * supplies the calling property's name, so setters need not pass it, and OnPropertyChanged does
 * nothing when no handler is attached.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BraroDex.Models
{
    public class ChangePropertyClass : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

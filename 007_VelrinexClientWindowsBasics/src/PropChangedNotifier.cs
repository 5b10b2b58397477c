/*
 * A base class that raises PropertyChanged for derived classes through OnPropertyChanged(name).
 */
using System.ComponentModel;

namespace Velrinex.Client.Windows.Basics
{
public class  PropChangedNotifier 
{
	
	#region ===Событие INotifyPropertyChanged===

        public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first stops a concurrent unsubscribe from setting it to null
            // between the check and the call.
            PropertyChangedEventHandler evt = PropertyChanged;
            if ((evt != null))
            {
                evt(this, new PropertyChangedEventArgs(propertyName));
            }
        }
		#endregion
		
	}
}

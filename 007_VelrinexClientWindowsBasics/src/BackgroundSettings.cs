namespace Velrinex.Client.Windows.Basics
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    /// <summary>
    /// Beeinflusst, welches Hintergrund angezeigt wird, bzw. die Auswahl dazu möglich ist
    /// </summary>
    [Serializable()]
    public class BackgroundSettings : PropChangedNotifier, WindowContracts.IBackgroundSettings
    {
        /// <summary>
        /// Pfade zu allen Hintergründen
        /// </summary>
        private ObservableCollection<string> _backgroundPaths;
        /// <summary>
        /// Pfade zu allen Hintergründen
        /// </summary>
        public ObservableCollection<string> BackgroundPaths
        {
            get { return _backgroundPaths; }
            set
            {
                _backgroundPaths = value;
                OnPropertyChanged(nameof(BackgroundPaths));
            }
        }

        private int _rotateMinute;

        /// <summary>
        /// Pfad zum Standard Hintergrund
        /// </summary>
        public static string DefaultBackgroundPath
        {
            get
            {
                // The path is rebuilt on every read from the ALLUSERSPROFILE variable, so it
                // always lies in the shared profile folder, not the user's own.
                return $"{Environment.ExpandEnvironmentVariables("%ALLUSERSPROFILE%")}\\Velrinex\\Client\\Config\\Background\\Default.png";
            }
        }

        public BackgroundSettings()
        {
            // The handler is attached only to the collection made here; a collection later given
            // to the BackgroundPaths setter raises no change notice when its items change.
            BackgroundPaths = new(); BackgroundPaths.CollectionChanged += BackgroundPaths_CollectionChanged;
            // A value of 0 starts the settings with rotation switched off.
            RotateMinute = 0;
        }

        /// <summary>
        /// Adding or removing a path raises a change notice for the whole BackgroundPaths property,
        /// so bindings refresh.
        /// </summary>
        private void BackgroundPaths_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            => OnPropertyChanged(nameof(BackgroundPaths));

        /// <summary>
        /// Die Zeit in Minuten, nach der der Hintergrund rotiert, 0 deaktiviert diese Funktion - Sie brauchen dafür nur einen Pfad in BackgroundPaths, der zu einem existierendem Bild führt!
        /// </summary>
        public int RotateMinute
        {
            get { return _rotateMinute; }
            set
            {
                _rotateMinute = value;
                OnPropertyChanged(nameof(RotateMinute));
            }
        }
    }
}

// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): what to search for.
using System.ComponentModel;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation
{
    public class EditorSearchOptions : INotifyPropertyChanged
    {
        private string findText;

        public event PropertyChangedEventHandler PropertyChanged;

        public string FindText
        {
            get => findText;
            set
            {
                findText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FindText)));
            }
        }

        public bool MatchCase { get; set; }
    }
}

using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Ein Steuerelement, mit dem eine Datei ausgewählt werden kann
    /// </summary>
    public partial class FileOpenDialog : UserInterfaceElement, IUserInterfaceElement, IFileOpenDialog
    {
        /// <summary>
        /// The identifier for the <see cref="ButtonText" /> dependency property
        /// </summary>
        private static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText", typeof(string), typeof(FileOpenDialog), new PropertyMetadata("..."));

        /// <summary>
        /// Raised after a file has been selected.
        /// </summary>
        private FileSelectionEventHandler FInValueChanged;

        /// <summary>
        /// EventHandler for the file selected event
        /// </summary>
        /// <param name="sender">the object that triggers this event</param>
        /// <param name="args">args for this change</param>
        public delegate void FileSelectionEventHandler(object sender, FileUploadEventArgs args);


        /// <summary>
        /// Gets or sets the text for the button
        /// </summary>
        /// <value>the text for the button</value>
        /// <summary>
        /// The handler's CreateFileOpenDialog builds the control with the engine whose script asked
        /// for it; the button comes from the XAML.
        /// </summary>
        public FileOpenDialog(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
        {
            InitializeComponent();
        }

        public string ButtonText
        {
            // The default text is "..." until a script sets another value.
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// Raised after a file has been selected.
        /// </summary>
        public event FileSelectionEventHandler FileNameSelected
        {
            add
            {
                var h = this.FInValueChanged;
                var previous = default(FileSelectionEventHandler);
                do
                {
                    previous = h;
                    var updated = (FileSelectionEventHandler)System.Delegate.Combine(previous, value);
                    // Retry until no other thread replaced the handler list between the read and
                    // the swap; CompareExchange returns the value it found, so a mismatch with previous
                    // means a concurrent add or remove happened and Combine must be redone on the
                    // newer list.
                    h = System.Threading.Interlocked.CompareExchange(ref this.FInValueChanged, updated, previous);
                }
                while (h != previous);
            }
            remove
            {
                var h = this.FInValueChanged;
                var previous = default(FileSelectionEventHandler);
                do
                {
                    previous = h;
                    var updated = (FileSelectionEventHandler)System.Delegate.Remove(previous, value);
                    // Same lock-free retry as add; removing a handler that was never added leaves
                    // the list unchanged, so the loop still ends after one pass.
                    h = System.Threading.Interlocked.CompareExchange(ref this.FInValueChanged, updated, previous);
                }
                while (h != previous);
            }

        }

        /// <summary>
        /// Gets or sets the tag of the element
        /// </summary>
        object IUserInterfaceElement.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }


        /// <summary>
        /// Handles the Click event of the button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void PART_Button2_Click(object sender, RoutedEventArgs e)
        {
            var ofd = new Microsoft.Win32.OpenFileDialog();
            // ShowDialog returns a nullable bool, so only an explicit true counts; cancel or
            // closing the dialog gives false and no script runs.
            if (ofd.ShowDialog() == true && FInValueChanged != null)
                this.FInValueChanged(this, new Velrinex.Client.Common.Lua.Common.FileUploadEventArgs() { Path = ofd.FileName });
        }

        /// <summary>
        /// Adds an event
        /// </summary>
        /// <param name="eventName">name of the event</param>
        /// <param name="luaFunctionName">
        /// the lua code that calls the function
        /// </param>
        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // The event name is matched case-insensitively, so "FileUpload" and "fileupload" both
            // register; any other name is silently ignored. A null eventName throws here.
            if (eventName.ToLower() == "fileupload")
            {
                // Each call adds another handler, so registering the same function twice runs it
                // twice per selection. The script receives this control and the args holding the
                // chosen file name.
                this.FileNameSelected += new FileSelectionEventHandler((o, arguments) => this.Engine.Call(luaFunctionName, new object[] { this, arguments }));
            }
        }
    }
}

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The close popup event handler.
    /// </summary>
    public delegate void ClosePopupEventHandler(object sender, System.EventArgs e);

    /// <summary>
    /// The command type.
    /// </summary>
    public enum CommandType
    {

        /// <summary>
        /// The standard.
        /// </summary>
        Standard,

        /// <summary>
        /// Represents the LuaExtension
        /// </summary>
        LuaExtension
    }

    /// <summary>
    /// The dialog result.
    /// </summary>
    [System.Flags]
    public enum DialogResult
    {

        /// <summary>
        /// The ok.
        /// </summary>
        Ok = 0x01,

        /// <summary>
        /// The cancel.
        /// </summary>
        Cancel = 0x02
    }

    public delegate void SelectItemEventHandler(object sender, object item);
}

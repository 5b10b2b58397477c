/*
 * Wraps the signature pad for Lua scripts. It gives the control a default size, builds the XAML
 * and binds its grid to itself. Caption text, clear text, the filled flag and the Base64 stroke
 * data are passed straight through to the inner SignaturePad.
 */
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.ControlsV2.SignPad;
using System.Windows;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Interaktionslogik für LuaSignaturePad.xaml
    /// </summary>
    public partial class LuaSignaturePad : UserInterfaceElement, ISignaturePad
    {
        public LuaSignaturePad(ILuaEngine engine) : base(engine as LuaEngine)
        {
            // NaN is WPF's unset size, so only a dimension nobody set gets the default of 200 high
            // or 150 wide.
            if (double.IsNaN(Height))
                Height = 200d;

            if (double.IsNaN(Width))
                Width = 150d;

            InitializeComponent();

            // Bindings inside the XAML grid resolve against this control's own properties.
            GridRoot.DataContext = this;
        }

        #region PngAsBase64
        public string PngAsBase64 => SignaturePad.GetStrokesBase64();
        #endregion PngAsBase64

        #region CaptionText
        public string CaptionText
        {
            get => SignaturePad.CaptionText;
            set => SignaturePad.CaptionText = value;
        }
        #endregion CaptionText

        #region ClearText
        public string ClearText
        {
            get => SignaturePad.ClearText;
            set => SignaturePad.ClearText = value;
        }
        #endregion ClearText

        #region Filled
        public bool Filled => SignaturePad.Used;
        #endregion Filled
    }
}

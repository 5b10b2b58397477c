/*
 * Wraps a syntax editor as a WPF user control whose text, read-only flag and highlighting can be
 * set by the host. The control type picks the language, font and line-number margin, and the
 * editor's initial language and font serve as defaults. Up and Down key handling tells the caller
 * when the caret at either end of the document should move focus to another control. Escape and
 * the maximize button ask the host, through WindowStateChangeRequested, to toggle full screen. The
 * host must actually reparent the control, because full screen is inferred by comparing the first
 * recorded parent with the current Parent.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Languages.JavaScript.Implementation;
using ActiproSoftware.Text.Languages.Xml.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using Velrinex.Client.Windows.Controls.DefaultControls.Viewmodels;
using Velrinex.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Win = System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    /// <summary>
    /// Interaction logic for VelrinexSyntaxEditor.xaml
    /// </summary>
    public partial class VelrinexSyntaxEditor : UserControl
    {
        public delegate void WindowStateChangeRequestHandler(VelrinexSyntaxEditor sender, WindowStateChangeRequestEventArgs e);

        private SyntaxEditorViewModel _viewModel;
        private ISyntaxLanguage _defaultSyntaxLanguage;
        private FontFamily _defaultFontFamily;
        private DependencyObject _windowContainer;

        public VelrinexSyntaxEditor()
        {
            InitializeComponent();

            _viewModel = new SyntaxEditorViewModel();
            DataContext = ViewModel;

            // Captured right after InitializeComponent and before any ControlType is applied; the
            // Unknown type restores this language.
            _defaultSyntaxLanguage = syntaxEditor.Document.Language;
            _defaultFontFamily = syntaxEditor.FontFamily;
        }
        
        #region parameter
        public SyntaxEditorViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                DataContext = _viewModel;
            }
        }
        
        public bool IsDocumentReadOnly 
        {
            set { ViewModel.IsDocumentReadOnly = value; }
            get { return ViewModel.IsDocumentReadOnly; }
        }
        
        /// <summary>
        /// Stays false until the first toggle records a container; after that the control counts as
        /// full screen whenever its Parent differs from that first parent.
        /// </summary>
        public bool IsFullScreen { get { return _windowContainer != null && _windowContainer != Parent; } }
        
        public string Text 
        { 
            get { return syntaxEditor.Text; }
            set { syntaxEditor.Text=  value ; }
        }


        private eControlType _controlType;
        private bool _isManualSyntaxLanguageSet;
        public eControlType ControlType
        {
            get { return _controlType; }
            set
            {
                // Language, font and margin are applied only on the first real change of value,
                // after which the flag stays true. Setting Json and then Sql keeps Json
                // highlighting on screen while ControlType reads Sql. Assigning the current value
                // applies nothing and leaves the flag unset.
                if ( _controlType != value && !_isManualSyntaxLanguageSet )
                {
                    APPLY_control_type( value );
                    apply_control_type_font( value );
                    apply_control_type_side_effects( value );
                    _isManualSyntaxLanguageSet = true;
                }

                _controlType = value;
            }
        }

        public event EventHandler<EditorSnapshotChangedEventArgs> DocumentTextChanged
        {
            add { syntaxEditor.DocumentTextChanged += value; }
            remove { syntaxEditor.DocumentTextChanged -= value; }
        }

        private void APPLY_control_type( eControlType t )
        {
            // A document that already has a language has that language cleared before the new
            // language is assigned.
            if ( syntaxEditor.Document.Language != null )
                syntaxEditor.Document.Language = null;

            if ( t == eControlType.Unknown )
            {
                syntaxEditor.Document.Language = _defaultSyntaxLanguage;
                return;
            }

            // HTML and any unlisted value have no case here, so the document keeps the null
            // language assigned above.
            switch ( t )
            {
            case eControlType.CSharp:     syntaxEditor.Document.Language = SyntaxLanguageLoader.Load( "Languages/CSharp.langdef" ); break;
            case eControlType.Json:       syntaxEditor.Document.Language = new JsonSyntaxLanguage(); break;
            case eControlType.Sql:        syntaxEditor.Document.Language = SyntaxLanguageLoader.Load( "Languages/Sql.langdef" ); break;
            case eControlType.Xml:        syntaxEditor.Document.Language = new XmlSyntaxLanguage(); break;
            case eControlType.JavaScript: syntaxEditor.Document.Language = new JavaScriptSyntaxLanguage(); break;
            case eControlType.CSS:        syntaxEditor.Document.Language = SyntaxLanguageLoader.Load( "Languages/Css.langdef" ); break;
            }
        }

        private void apply_control_type_font( eControlType t )
        {
            // Types outside the Unknown branch and the listed cases leave f null, and that null is
            // compared with and assigned to the editor font.
            FontFamily f = null;
        
            if ( t == eControlType.Unknown )
                f = SystemFonts.MessageFontFamily;
            else
            {
                switch ( t )
                {
                case eControlType.CSharp:
                case eControlType.Json:
                case eControlType.Sql:
                case eControlType.Xml:
                case eControlType.HTML:
                case eControlType.JavaScript:
                case eControlType.CSS:
                    f = _defaultFontFamily;
                    break;
                }
            }

            if ( syntaxEditor.FontFamily != f ) 
                syntaxEditor.FontFamily = f; 
        }

        private void apply_control_type_side_effects( eControlType t )
        {
            // Only Unknown hides line numbers; every other type shows them.
            syntaxEditor.IsLineNumberMarginVisible = t != eControlType.Unknown;
        }

        #endregion bindings
        #region behavior

        public KeyHandlingResult HandleKeyDown( KeyEventArgs e )
        {
            // The default result means not handled and no focus change; it is returned unchanged
            // for every key other than the edge cases below.
            KeyHandlingResult result = default(KeyHandlingResult);
            var key = e.Key;
        
            // Escape only leaves full screen; it never enters it.
            if ( key == Key.Escape )
            {
                if ( IsFullScreen )
                    OnFullScreenMode();
            }
            else if ( key == Key.Up )
            {
                var sel = syntaxEditor.ActiveView.Selection;

                // This applies only with an empty selection on the first view line. At column 0
                // the key is consumed and focus should move to the previous control. Otherwise the
                // caret jumps to offset 0 and the key is left unhandled.
                if ( sel.TextRange.IsZeroLength && syntaxEditor.ActiveView.CurrentViewLine.IsFirstLine )
                {
                    if ( sel.StartPosition.Character == 0 )
                    {
                        result.Handled = true;
                        result.ChangeFocusToOtherControl = result.IsPrevious = true;
                    }
                    else
                        sel.SelectRange( 0, 0 );
                }
            }
            else if ( key == Key.Down )
            {
                var sel = syntaxEditor.ActiveView.Selection;

                if ( sel.TextRange.IsZeroLength && syntaxEditor.ActiveView.CurrentViewLine.IsLastLine )
                {
                    // On the last view line, a caret short of the line end moves to the end of the
                    // whole text without consuming the key. A caret already at the end consumes
                    // it. Both paths request a focus change, with IsPrevious left false.
                    var lineEnd = syntaxEditor.ActiveView.CurrentViewLine.Length;

                    if ( sel.EndPosition.Character != lineEnd )
                        sel.SelectRange( syntaxEditor.Text.Length, 0 );
                    else
                        result.Handled = true;

                    result.ChangeFocusToOtherControl = true;
                }
            }
        
            return result;
        }

        void OnFullScreenMode()
        {
            // The first parent is remembered only once, so later toggles compare against the
            // original container.
            if ( _windowContainer == null )
                _windowContainer = Parent;

            if ( WindowStateChangeRequested != null )
                WindowStateChangeRequested( this, new WindowStateChangeRequestEventArgs( !IsFullScreen ) );
            ViewModel.ButtonPathIconKey = IsFullScreen ? ButtonPathIconKeys.FullScreenMinimizeKey : ButtonPathIconKeys.FullScreenKey;
        }

        public event WindowStateChangeRequestHandler WindowStateChangeRequested;
        
        #endregion
        #region events

        /// <summary>
        /// The maximize button toggles in both directions, unlike Escape.
        /// </summary>
        private void OnButtonMaximizeClick( object sender, RoutedEventArgs e )
        {
            OnFullScreenMode();
        }

        #endregion
    }
}

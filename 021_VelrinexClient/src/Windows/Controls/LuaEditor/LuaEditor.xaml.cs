/*
 * Hosts a syntax editor for Lua and exposes dependency properties for its text, read-only state
 * and two toggleable panels, one to find and one to highlight. OnKeyDown flips FinderVisible and
 * HighlightVisible, and their change callbacks move keyboard focus between those panels and the
 * editor. HighlightText becomes search options that mark matches in the active view. The shared
 * _searchOptions instance drives F3 searches, and when its ClosedReason changes its FindText is
 * copied into HighlightText. Each snapshot change builds new completion and parameter-info
 * sessions from CompletionHelper and opens each one only when it has items.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace Velrinex.Client.Windows.Controls.LuaEditor
{
    /// <summary>
    /// Interaction logic for LuaEditor.xaml
    /// </summary>
    public partial class LuaEditor : UserControl
    {
        /// <summary>
        /// Text and Readonly register without change callbacks, so this class itself does nothing
        /// when they change.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof (string),
            typeof (LuaEditor));

        public static readonly DependencyProperty HighlightVisibleProperty =
            DependencyProperty.Register(
                "HighlightVisible",
                typeof(bool),
                typeof(LuaEditor),
                new PropertyMetadata((d, e) =>
                {
                    // The static metadata callback receives a DependencyObject, so the type check
                    // routes the change to the matching instance handler.
                    if (d is LuaEditor editor)
                        editor.OnHighlightVisibleChanged(e);
                }));

        public static readonly DependencyProperty HighlightTextProperty =
            DependencyProperty.Register(
                "HighlightText",
                typeof(string),
                typeof(LuaEditor),
                new PropertyMetadata((d, e) =>
                {
                    if (d is LuaEditor editor)
                        editor.OnHighlightTextChanged(e);
                }));

        public static readonly DependencyProperty FinderVisibleProperty =
            DependencyProperty.Register(
                "FinderVisible",
                typeof(bool),
                typeof(LuaEditor),
                new PropertyMetadata((d, e) =>
                {
                    if (d is LuaEditor editor)
                        editor.OnFinderVisibleChanged(e);
                }));

        public static readonly DependencyProperty ReadonlyProperty =
            DependencyProperty.Register(
                "Readonly",
                typeof(bool),
                typeof(LuaEditor));

        /// <summary>
        /// One instance is kept for the control's lifetime, so repeated F3 presses reuse whatever
        /// find settings it holds.
        /// </summary>
        private readonly EditorSearchOptions _searchOptions = new EditorSearchOptions();

        public LuaEditor()
        {
            InitializeComponent();
            _searchOptions.PropertyChanged += OnSearchOptionsPropertyChanged;
        }

        public bool FinderVisible
        {
            get { return (bool)GetValue(FinderVisibleProperty); }
            set { SetValue(FinderVisibleProperty, value); }
        }

        public string HighlightText
        {
            get { return (string)GetValue(HighlightTextProperty); }
            set { SetValue(HighlightTextProperty, value); }
        }

        public bool HighlightVisible
        {
            get { return (bool)GetValue(HighlightVisibleProperty); }
            set { SetValue(HighlightVisibleProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool Readonly
        {
            get { return (bool) GetValue(ReadonlyProperty); }
            set { SetValue(ReadonlyProperty, value); }
        }

        private void OnFinderVisibleChanged(DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // A thread-pool task posts the focus call back to the dispatcher, so focusing runs
                // in a later dispatcher operation rather than inside this property-change
                // callback.
                Task.Run(new System.Action(FocusSearchViewLater));
            }
            else
            {
                CodeEditor.Focus();
            }
        }


        private void OnHighlightTextChanged(DependencyPropertyChangedEventArgs e)
        {
            // Null clears highlighting. Any other value, including an empty string, becomes the
            // FindText of new default options.
            if (e.NewValue != null)
            {
                EditorSearchOptions options = new EditorSearchOptions()
                {
                    FindText = e.NewValue.ToString()
                };
                CodeEditor.ActiveView.HighlightedResultSearchOptions = options;
            }
            else
            {
                CodeEditor.ActiveView.HighlightedResultSearchOptions = null;
            }
        }

        private void OnHighlightVisibleChanged(DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                HighlightBox.Focus();
            }
            else
            {
                CodeEditor.Focus();
            }
        }

        private void HighlightCloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting false runs OnHighlightVisibleChanged, which returns focus to CodeEditor.
            HighlightVisible = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Key events that a child has already handled are left alone.
            if (e.Handled)
                return;

            if (e.Key == Key.F3)
            {
                // F3 repeats the search with the shared options. Marking the event handled skips
                // the Ctrl checks below.
                CodeEditor.ActiveView.Searcher.FindNext(_searchOptions);
                e.Handled = true;
            }

            // Modifiers must be exactly Control, so Ctrl+Shift+F or Ctrl+Alt+H toggles nothing.
            if (Keyboard.Modifiers == ModifierKeys.Control && !e.Handled)
            {
                if (e.Key == Key.F)
                {
                    FinderVisible = !FinderVisible;
                    e.Handled = true;
                }
                else if (e.Key == Key.H)
                {
                    HighlightVisible = !HighlightVisible;
                    e.Handled = true;
                }
            }
        }

        private void CodeEditor_OnSnapshotChanged(object sender, EditorSnapshotChangedEventArgs e)
        {
            // New sessions are built on every snapshot change. Completion will not commit an item
            // unless its popup is showing.
            CompletionSession session = new CompletionSession
            {
                CanCommitWithoutPopup = false
            };
            ParameterInfoSession psession = new ParameterInfoSession();
            // CompletionHelper derives both completion items and signature items from the change
            // event.
            CompletionHelper helper = new CompletionHelper(e);

            foreach (var item in helper.CompletionItems)
                session.Items.Add(item);

            if (helper.CompletionItems.Count > 0)
            {
                session.Open(CodeEditor.ActiveView);
            }

            foreach (var item in helper.SignatureItems)
                psession.Items.Add(item);

            if (helper.SignatureItems.Count > 0)
            {
                // Parameter info is anchored to a zero-length range at the current caret offset.
                psession.Open(CodeEditor.ActiveView,
                              new TextRange(CodeEditor.ActiveView.Selection.CaretOffset));
            }
        }

        private void FocusSearchViewLater()
        {
            // This runs on a thread-pool thread, so the focus call is marshalled to the
            // application's dispatcher, where UI elements can be touched.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(FocusSearchView));
        }

        private void FocusSearchView()
        {
            EditorSearch.Focus();
        }

        private void OnSearchOptionsPropertyChanged(object s, System.ComponentModel.PropertyChangedEventArgs a)
        {
            // Only a ClosedReason change copies the find text. Setting HighlightText then
            // highlights those matches through its change callback.
            if ((a.PropertyName == "ClosedReason"))
            {
                HighlightText = _searchOptions.FindText;
            }
        }
    }
}

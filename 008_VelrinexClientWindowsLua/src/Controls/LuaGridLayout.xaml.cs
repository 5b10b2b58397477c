/*
 * Hosts script-supplied UI elements in a WPF Grid, wrapping each in a ContentPresenter set on the
 * next row index. Add, Remove and Clear keep GridRoot.Children and ItemsInner in step, and a
 * counter picks each new element's row. The padding properties change Padding one side at a time,
 * and ItemsForXaml exposes the wrappers' names.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Lua.Controls
{
    public partial class LuaGridLayout : UserInterfaceElement, Velrinex.Client.Common.Lua.UserInterface.IGridLayout, Velrinex.Client.Common.Lua.UserInterface.IUserInterfaceElement
    {
        private ObservableCollection<ContentPresenter> ItemsInner { get; set; }

        /// <summary>
        /// A new collection is built on every read, so callers get a snapshot of the presenters'
        /// Name values that does not change when ItemsInner does.
        /// </summary>
        public ObservableCollection<string> ItemsForXaml => new ObservableCollection<string>(ItemsInner.Select(q => q.Name));

        public static readonly DependencyProperty ItemsInnerProperty = DependencyProperty.Register(nameof(ItemsInner), typeof(ObservableCollection<ContentPresenter>), typeof(LuaGridLayout));

        private int _count = 0;

        public LuaGridLayout(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
        {
            this.ItemsInner = new ObservableCollection<ContentPresenter>();
            // InitializeComponent creates GridRoot, so it must run before GridRoot is used here or
            // in the row constructor.
            InitializeComponent();
            this.GridRoot.DataContext = this;
        }

        /// <summary>
        /// The handler's CreateGridLayout gives the number of rows the script asked for: one row
        /// definition each, sized to its element, so Add can mark the last row.
        /// </summary>
        public LuaGridLayout(Velrinex.Client.Common.Lua.ILuaEngine engine, int rows) : this(engine)
        {
            for (int i = 0; i < rows; i++)
                this.GridRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }

        public void Add(Velrinex.Client.Common.Lua.UserInterface.IUserInterfaceElement uiElement)
        {
            var item = new ContentPresenter();
            // The row is taken before the increment, so the first element goes to row 0. Remove
            // never lowers _count; Clear resets it, so after three adds and a Clear the next
            // element goes to row 0.
            item.SetValue(Grid.RowProperty, _count);
            _count++;
            item.Content = uiElement;

            // Adds a bottom margin of 30 to the element that fills the last defined row. With 3
            // rows, the third Add raises _count to 3, which equals the row count. With no row
            // definitions, _count starts at 1 and never equals 0, so no element gets the margin.
            if (_count == this.GridRoot.RowDefinitions.Count)
                item.Margin = new Thickness(0, 0, 0, 30);
            this.GridRoot.Children.Add(item);

            this.ItemsInner.Add(item);
        }


        public double PaddingBottom
        {
            get => this.Padding.Bottom;
            // Thickness is a struct, so one side is changed by building a new Thickness that
            // copies the other three sides.
            set =>  this.Padding = new Thickness(this.Padding.Left, this.Padding.Top, this.Padding.Right, value);
        }


        public double PaddingLeft 
        {
            get => this.Padding.Left;
            set =>  this.Padding = new Thickness(value, this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
        }


        public double PaddingRight
        {
            get => this.Padding.Right;
            set => this.Padding = new Thickness(this.Padding.Left, this.Padding.Top, value, this.Padding.Bottom);
        }


        public double  PaddingTop
        {
            get => this.Padding.Top;
            set => this.Padding = new Thickness(this.Padding.Left, value, this.Padding.Right, this.Padding.Bottom);
        }

        public void Remove(Velrinex.Client.Common.Lua.UserInterface.IUserInterfaceElement uiElement)
        {
            // Matches by reference on the presenter's Content and removes only the first match. An
            // element that is not present is ignored. The remaining elements keep their rows, so a
            // gap is left.
            var item = this.ItemsInner.Where(contentPresenter => contentPresenter.Content == uiElement).FirstOrDefault();
            if(item == null)
                return;
            this.ItemsInner.Remove(item);
            this.GridRoot.Children.Remove(item);
        }

        public void Clear()
        {
            this.ItemsInner.Clear();
            this.GridRoot.Children.Clear();
            _count = 0;
        }

        /// <summary>
        /// The interface's Tag reads and writes the control's own Tag property.
        /// </summary>
        object Velrinex.Client.Common.Lua.UserInterface.IUserInterfaceElement.Tag { get => this.Tag; set => this.Tag = value; }
    }
}

namespace Velrinex.Client.Common.Lua.UserInterface {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The FileOpenDialog interface.
    /// </summary>
    public interface IFileOpenDialog : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        string ButtonText { get; set; }
    }

    /// <summary>
    /// The DateTimePicker interface.
    /// </summary>
    public interface IDateTimePicker : IUserInterfaceElement, ISelectAll {

        /// <summary>
        /// Gets or sets the selected date time.
        /// </summary>
        DateTime SelectedDateTime { get; set; }
    }

    /// <summary>
    /// The ListBox interface.
    /// </summary>
    public interface IListBox : IUserInterfaceElement {

        /// <summary>
        /// Gets the items.
        /// </summary>
        ListBoxItem[] Items { get; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        ListBoxItem SelectedItem { get; set; }

        /// <summary>
        /// The add item.
        /// </summary>
        /// <param name="guid">
        /// The GUID.
        /// </param>
        /// <param name="text">
        /// The text.
        /// </param>
        void AddItem(string guid, string text);

        /// <summary>
        /// Removes item from the list.
        /// </summary>
        /// <param name="guid">
        /// The GUID of the item to remove.
        /// </param>
        void RemoveItem(string guid);

        /// <summary>
        /// The clear.
        /// </summary>
        void Clear();

        /// <summary>
        /// The select item.
        /// </summary>
        /// <param name="guid">
        /// The guid.
        /// </param>
        void SelectItem(string guid);
    }

    /// <summary>
    /// The ScrollView interface.
    /// </summary>
    public interface IScrollView : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        IUserInterfaceElement Content { get; set; }
    }

    /// <summary>
    /// The SelectAll interface.
    /// </summary>
    public interface ISelectAll {

        /// <summary>
        /// The select all.
        /// </summary>
        /// <param name="select">
        /// The select.
        /// </param>
        void SelectAll(bool select = true);
    }

    /// <summary>
    /// The TextField interface.
    /// </summary>
    public interface ITextField : IUserInterfaceElement, ISelectAll {

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        double FontSize { get; set; }
    }

    /// <summary>
    /// The UserInterfaceElement interface.
    /// </summary>
    public interface IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the visibility.
        /// </summary>
        LuaVisibility Visible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is enabled.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the width percent.
        /// </summary>
        double WidthPercent { get; set; }

        /// <summary>
        /// Gets or sets the height percent.
        /// </summary>
        double HeightPercent { get; set; }

        /// <summary>
        /// Gets or sets the width request.
        /// </summary>
        double WidthRequest { get; set; }

        /// <summary>
        /// Gets or sets the height request.
        /// </summary>
        double HeightRequest { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        LuaColor BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        LuaColor ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the margin left.
        /// </summary>
        double MarginLeft { get; set; }

        /// <summary>
        /// Gets or sets the margin right.
        /// </summary>
        double MarginRight { get; set; }

        /// <summary>
        /// Gets or sets the margin top.
        /// </summary>
        double MarginTop { get; set; }

        /// <summary>
        /// Gets or sets the margin bottom.
        /// </summary>
        double MarginBottom { get; set; }

        /// <summary>
        /// The add event.
        /// </summary>
        /// <param name="eventName">
        /// The event name.
        /// </param>
        /// <param name="luaFunctionName">
        /// The lua function name.
        /// </param>
        void AddEvent(string eventName, string luaFunctionName);

        /// <summary>
        /// The focus.
        /// </summary>
        void Focus();
    }

    /// <summary>
    /// The Form interface.
    /// </summary>
    public interface IForm {

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        IUserInterfaceElement Content { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether no scroll.
        /// </summary>
        bool NoScroll { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        LuaColor BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// The show.
        /// </summary>
        /// <param name="noLoadingIndicator">
        /// The no loading indicator.
        /// </param>
        /// <param name="caption">
        /// The caption.
        /// </param>
        void Show(bool noLoadingIndicator = false, string caption = null);

        /// <summary>
        /// The close.
        /// </summary>
        void Close();

        /// <summary>
        /// The add event.
        /// </summary>
        /// <param name="eventName">
        /// The event name.
        /// </param>
        /// <param name="luaFunctionName">
        /// The lua function name.
        /// </param>
        void AddEvent(string eventName, string luaFunctionName);
    }

    /// <summary>
    /// The WebView interface.
    /// </summary>
    public interface IWebView : IUserInterfaceElement {

        /// <summary>
        /// The navigate to url.
        /// </summary>
        /// <param name="url">
        /// The url.
        /// </param>
        /// <param name="sendSessionGuid">
        /// The send session guid.
        /// </param>
        /// <param name="customHeaders">
        /// The custom headers.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool NavigateToUrl(string url, bool sendSessionGuid = false, object customHeaders = null);
    }

    /// <summary>
    /// The MultiLine interface.
    /// </summary>
    public interface IMultiLine : IUserInterfaceElement, ISelectAll {

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        double FontSize { get; set; }
    }

    /// <summary>
    /// The MapPin interface.
    /// </summary>
    public interface IMapPin {

        /// <summary>
        /// Gets the position.
        /// </summary>
        Common.LuaPosition Position { get; }

        /// <summary>
        /// Gets the label.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// Binds a script function by name to a pin event; the function is resolved in the owning
        /// engine's script.
        /// </summary>
        void AddEvent(string eventName, string luaFunctionName);
    }

    /// <summary>
    /// The MapView interface.
    /// </summary>
    public interface IMapView : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets a value indicating whether is showing user location.
        /// </summary>
        bool IsShowingUserLocation { get; set; }

        /// <summary>
        /// The add pin.
        /// </summary>
        /// <param name="position">
        /// The position.
        /// </param>
        /// <param name="label">
        /// The label.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="IMapPin"/>.
        /// </returns>
        IMapPin AddPin(Common.LuaPosition position, string label, string description);

        /// <summary>
        /// The add pin.
        /// </summary>
        /// <param name="latitude">
        /// The latitude.
        /// </param>
        /// <param name="longitude">
        /// The longitude.
        /// </param>
        /// <param name="label">
        /// The label.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="IMapPin"/>.
        /// </returns>
        IMapPin AddPin(double latitude, double longitude, string label, string description);

        /// <summary>
        /// The add current location pin.
        /// </summary>
        /// <param name="position">
        /// The position.
        /// </param>
        /// <param name="label">
        /// The label.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="IMapPin"/>.
        /// </returns>
        IMapPin AddCurrentLocationPin(Common.LuaPosition position, string label, string description);

        /// <summary>
        /// The add current location pin.
        /// </summary>
        /// <param name="latitude">
        /// The latitude.
        /// </param>
        /// <param name="longitude">
        /// The longitude.
        /// </param>
        /// <param name="label">
        /// The label.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="IMapPin"/>.
        /// </returns>
        IMapPin AddCurrentLocationPin(double latitude, double longitude, string label, string description);

        /// <summary>
        /// The clear all pins.
        /// </summary>
        void ClearAllPins();

        /// <summary>
        /// The jump to pin.
        /// </summary>
        /// <param name="pin">
        /// The pin.
        /// </param>
        /// <param name="radiusInMiles">
        /// The radius in miles.
        /// </param>
        void JumpToPin(IMapPin pin, double radiusInMiles);

        /// <summary>
        /// The jump to position.
        /// </summary>
        /// <param name="position">
        /// The position.
        /// </param>
        /// <param name="radiusInMiles">
        /// The radius in miles.
        /// </param>
        void JumpToPosition(Common.LuaPosition position, double radiusInMiles);

        /// <summary>
        /// The jump to position.
        /// </summary>
        /// <param name="latitude">
        /// The latitude.
        /// </param>
        /// <param name="longitude">
        /// The longitude.
        /// </param>
        /// <param name="radiusInMiles">
        /// The radius in miles.
        /// </param>
        void JumpToPosition(double latitude, double longitude, double radiusInMiles);
    }

    /// <summary>
    /// The ImageView interface.
    /// </summary>
    public interface IImageView : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        string ImageSource { get; set; }
    }

    /// <summary>
    /// The ICustomDrawControl interface.
    /// </summary>
    public interface ICustomDrawControl : IImageView, IUserInterfaceElement {

        /// <summary>
        /// Gets or sets a value indicating whether show toolbar.
        /// </summary>
        bool ShowToolbar { get; set; }

        /// <summary>
        /// Gets or sets the pen width.
        /// </summary>
        double PenWidth { get; set; }

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        LuaColor SelectedColor { get; set; }

        /// <summary>
        /// The get drawing as base 64.
        /// </summary>
        /// <param name="callbackWithStringParameter">
        /// The callback with string parameter.
        /// </param>
        void GetDrawingAsBase64(string callbackWithStringParameter);

        /// <summary>
        /// The add palette color.
        /// </summary>
        /// <param name="color">
        /// The color.
        /// </param>
        void AddPaletteColor(LuaColor color);

        /// <summary>
        /// The reset palette.
        /// </summary>
        void ResetPalette();

        /// <summary>
        /// Removes every stroke from the drawing surface. The palette and pen settings are separate
        /// members and are not part of the drawing.
        /// </summary>
        void ClearAllDrawing();
    }

    /// <summary>
    /// The VideoPlayer interface.
    /// </summary>
    public interface IVideoPlayer : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the video source.
        /// </summary>
        IVideo VideoSource { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether auto play.
        /// </summary>
        bool AutoPlay { get; set; }

        /// <summary>
        /// The play.
        /// </summary>
        void Play();
    }

    /// <summary>
    /// The Grid interface.
    /// </summary>
    public interface IGrid : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets a value indicating whether is editable.
        /// </summary>
        bool AllowEditing { get; set; }

        /// <summary>
        /// Gets or sets the max records.
        /// </summary>
        int MaxRecords { get; set; }

        /// <summary>
        /// Gets the items.
        /// </summary>
        ListRow[] Items { get; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        ListRow SelectedItem { get; set; }

        /// <summary>
        /// Gets a value indicating whether text wrap.
        /// </summary>
        bool TextWrap { get; }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        int SelectedIndex { get; set; }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        List<ListRow> SelectedItems { get; }

        /// <summary>
        /// The expand all groups.
        /// </summary>
        void ExpandAllGroups();

        /// <summary>
        /// The expand group.
        /// </summary>
        /// <param name="rowHandle">
        /// The row handle.
        /// </param>
        void ExpandGroup(int rowHandle);

        /// <summary>
        /// The order by.
        /// </summary>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        void OrderBy(string fieldName, LuaOrder order);

        /// <summary>
        /// The group by.
        /// </summary>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        void GroupBy(string fieldName, LuaOrder order);

        /// <summary>
        /// The clear grouping.
        /// </summary>
        void ClearGrouping();

        /// <summary>
        /// The clear sorting.
        /// </summary>
        void ClearSorting();

        /// <summary>
        /// The set group by and order by.
        /// </summary>
        /// <param name="groups">
        /// The groups.
        /// </param>
        /// <param name="orders">
        /// The orders.
        /// </param>
        /// <param name="expand">
        /// The expand.
        /// </param>
        void SetGroupByAndOrderBy(object groups, object orders, bool expand = false);

        /// <summary>
        /// Adds a row to the grid's items.
        /// </summary>
        void Add(ListRow row);

        /// <summary>
        /// Removes all rows from the grid.
        /// </summary>
        void Clear();

        /// <summary>
        /// Removes the row whose guid matches.
        /// </summary>
        void Remove(string guid);

        /// <summary>
        /// Sets one cell value: the row is addressed by index and the column by field name.
        /// </summary>
        void Change(int row, string column, object value);
    }

    /// <summary>
    /// The GridSelect interface.
    /// </summary>
    public interface IGridSelect : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the ok button title.
        /// </summary>
        string OkButtonTitle { get; set; }

        /// <summary>
        /// Gets or sets the cancel button title.
        /// </summary>
        string CancelButtonTitle { get; set; }

        /// <summary>
        /// Gets or sets the max records.
        /// </summary>
        int MaxRecords { get; set; }

        /// <summary>
        /// The show.
        /// </summary>
        void Show();

        /// <summary>
        /// The close.
        /// </summary>
        void Close();
    }

    /// <summary>
    /// The ISpinningWheelButton interface.
    /// </summary>
    public interface ISpinningWheelButton : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }
    }

    ///<summary>
    ///The NumberField interface.
    /// </summary>
    public interface INumberField : IUserInterfaceElement, ISelectAll {

        /// <summary>
        /// Gets the value.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets the max length.
        /// </summary>
        int MaxLength { get; set; }

        /// <summary>
        /// Gets the number type.
        /// </summary>
        LuaNumberType LuaNumberType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether thousand separator enabled.
        /// </summary>
        bool ThousandSeparatorEnabled { get; set; }

        /// <summary>
        /// Gets or sets the decimal places.
        /// </summary>
        int DecimalPlaces { get; set; }
    }

    /// <summary>
    /// The StackLayout interface.
    /// </summary>
    public interface IStackLayout : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the stack orientation.
        /// </summary>
        LuaStackOrientation StackOrientation { get; set; }

        /// <summary>
        /// Inner spacing between the layout's border and its stacked children. This differs from
        /// the Margin* members inherited from IUserInterfaceElement.
        /// </summary>
        double PaddingLeft { get; set; }

        double PaddingRight { get; set; }

        double PaddingTop { get; set; }

        double PaddingBottom { get; set; }

        /// <summary>
        /// Children in the order they were added, which is also their stacking order.
        /// </summary>
        IUserInterfaceElement[] Items { get; }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="uiElement">
        /// The ui element.
        /// </param>
        void Add(IUserInterfaceElement uiElement);

        /// <summary>
        /// The remove.
        /// </summary>
        /// <param name="uiElement">
        /// The ui element.
        /// </param>
        void Remove(IUserInterfaceElement uiElement);

        /// <summary>
        /// The clear.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// Signature capture control. PngAsBase64 holds the signature as a Base64-encoded PNG; Filled
    /// indicates whether anything has been drawn.
    /// </summary>
    public interface ISignaturePad : IUserInterfaceElement {

        /// <summary>
        /// Read-only; check Filled first, since an empty pad has no meaningful image.
        /// </summary>
        string PngAsBase64 { get; }

        /// <summary>
        /// Caption shown with the pad; ClearText labels the control that erases the signature.
        /// </summary>
        string CaptionText { get; set; }

        string ClearText { get; set; }

        bool Filled { get; }
    }

    /// <summary>
    /// The ITimePicker interface.
    /// </summary>
    public interface ITimePicker : IUserInterfaceElement, ISelectAll {

        /// <summary>
        /// Gets or sets the selected time.
        /// </summary>
        LuaTime SelectedTime { get; set; }
    }

    /// <summary>
    /// Selection box. ItemsSource is untyped so that script collections can be bound directly;
    /// NullText is shown while nothing is selected.
    /// </summary>
    public interface IRadioComboBox : IUserInterfaceElement {

        object ItemsSource { get; set; }

        string NullText { get; set; }

        object SelectedItem { get; set; }

        /// <summary>
        /// Adds a single item; the item itself is also what SelectedItem returns once it is chosen.
        /// </summary>
        void AddItem(object item);

        void RemoveItem(object item);
    }

    /// <summary>
    /// The Label interface.
    /// </summary>
    public interface ILabel : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        double FontSize { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        LuaColor Color { get; set; }

        /// <summary>
        /// Vertical placement of the text within the label's area.
        /// </summary>
        LuaVerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Horizontal placement of the text within the label's area.
        /// </summary>
        LuaHorizontalAlignment HorizontalAlignment { get; set; }
    }

    /// <summary>
    /// The Button interface.
    /// </summary>
    public interface IButton : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        LuaColor TextColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is default.
        /// </summary>
        bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is cancel.
        /// </summary>
        bool IsCancel { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        double FontSize { get; set; }
    }

    /// <summary>
    /// The CheckBox interface.
    /// </summary>
    public interface ICheckBox : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        LuaColor TextColor { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        double FontSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether value.
        /// </summary>
        bool Value { get; set; }
    }

    /// <summary>
    /// The DatePicker interface.
    /// </summary>
    public interface IDatePicker : IUserInterfaceElement, ISelectAll {

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        DateTime SelectedDate { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        double FontSize { get; set; }
    }

    /// <summary>
    /// The GridLayout interface.
    /// </summary>
    public interface IGridLayout : IUserInterfaceElement {

        /// <summary>
        /// Gets or sets the padding left.
        /// </summary>
        double PaddingLeft { get; set; }

        /// <summary>
        /// Gets or sets the padding right.
        /// </summary>
        double PaddingRight { get; set; }

        /// <summary>
        /// Gets or sets the padding top.
        /// </summary>
        double PaddingTop { get; set; }

        /// <summary>
        /// Gets or sets the padding bottom.
        /// </summary>
        double PaddingBottom { get; set; }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="uiElement">
        /// The ui element.
        /// </param>
        void Add(IUserInterfaceElement uiElement);

        /// <summary>
        /// The remove.
        /// </summary>
        /// <param name="uiElement">
        /// The ui element.
        /// </param>
        void Remove(IUserInterfaceElement uiElement);

        /// <summary>
        /// The clear.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// The horizontal alignment.
    /// </summary>
    public enum LuaHorizontalAlignment {

        /// <summary>
        /// The left.
        /// </summary>
        Left,

        /// <summary>
        /// The center.
        /// </summary>
        Center,

        /// <summary>
        /// The right.
        /// </summary>
        Right
    }

    /// <summary>
    /// The lua number type.
    /// </summary>
    public enum LuaNumberType {

        /// <summary>
        /// The decimal.
        /// </summary>
        Decimal,

        /// <summary>
        /// The fixed point.
        /// </summary>
        FixedPoint
    }

    /// <summary>
    /// The lua order.
    /// </summary>
    public enum LuaOrder {

        /// <summary>
        /// The asc.
        /// </summary>
        ASC,

        /// <summary>
        /// The desc.
        /// </summary>
        DESC,

        /// <summary>
        /// The none.
        /// </summary>
        NONE
    }

    /// <summary>
    /// The stack orientation.
    /// </summary>
    public enum LuaStackOrientation {

        /// <summary>
        /// The vertical.
        /// </summary>
        Vertical,

        /// <summary>
        /// The horizontal.
        /// </summary>
        Horizontal
    }

    /// <summary>
    /// The vertical alignment.
    /// </summary>
    public enum LuaVerticalAlignment {

        /// <summary>
        /// The top.
        /// </summary>
        Top,

        /// <summary>
        /// The center.
        /// </summary>
        Center,

        /// <summary>
        /// The bottom.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// The visibility.
    /// </summary>
    public enum LuaVisibility {

        /// <summary>
        /// The visible.
        /// </summary>
        Visible,

        /// <summary>
        /// The hidden.
        /// </summary>
        Hidden,

        /// <summary>
        /// The collapsed.
        /// </summary>
        Collapsed
    }
}

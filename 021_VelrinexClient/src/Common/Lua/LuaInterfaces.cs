namespace Velrinex.Client.Common.Lua {
    using System;
    using System.Threading.Tasks;
    using Velrinex.Client.Common.Lua.LuaInterfaces;
    using UserInterface;

    /// <summary>
    /// The print delegate.
    /// </summary>
    /// <param name="value">
    /// the value
    /// </param>
    public delegate void PrintDelegate(object value);

    /// <summary>
    /// Signature for handlers that receive a script task's event arguments; the sender is whatever
    /// object raises it.
    /// </summary>
    public delegate void TaskEventHandler(object sender, Common.LuaTaskEventArgs args);

    /// <summary>
    /// The UserInterface Interface.
    /// </summary>
    public interface IUserInterface {

        /// <summary>
        /// Sets the print delegate.
        /// </summary>
        PrintDelegate PrintDelegate { set; }

        /// <summary>
        /// Sets the lua engine.
        /// </summary>
        Velrinex.Client.Windows.Controls.Lua.LuaEngine LuaEngine { set; }

        /// <summary>
        /// The alert.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        void Alert(string title, string message);

        /// <summary>
        /// The alert.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="additionalMessage">
        /// The additional message.
        /// </param>
        void Alert(string title, string message, string additionalMessage);

        /// <summary>
        /// The error.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        void Error(string title, string message);

        /// <summary>
        /// The warning.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        void Warning(string title, string message);

        /// <summary>
        /// The information.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        void Information(string title, string message);

        /// <summary>
        /// The confirm.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="posBtn">
        /// The positive button.
        /// </param>
        /// <param name="negBtn">
        /// The negative button.
        /// </param>
        /// <returns>
        /// The confirm result.
        /// </returns>
        bool Confirm(string title, string message, string posBtn = "Ja", string negBtn = "Nein");


        /// <summary>
        /// Non-blocking variant of Confirm: the script names a callback function instead of waiting
        /// for a return value, so the engine must be passed in to locate and call that function.
        /// The button captions default to the same "Ja" and "Nein" as the blocking overload.
        /// </summary>
        void Confirm(ILuaEngine engine, string title, string message, string callbackFunction, string posBtn = "Ja", string negBtn = "Nein");

        /// <summary>
        /// The prompt.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="placeholder">
        /// The placeholder.
        /// </param>
        /// <param name="usePlaceHolderForWhiteSpaceOrEmpty">
        /// Represents if the placeholder should be returned, when enter value is null or white space or empty.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string Prompt(string title, string message, string placeholder = "", bool usePlaceHolderForWhiteSpaceOrEmpty = false);

        /// <summary>
        /// Non-blocking variant of Prompt that reports the entered text through the named script
        /// callback on the given engine. Unlike the blocking overload, it takes no placeholder and
        /// no option for returning the placeholder on empty input.
        /// </summary>
        void Prompt(ILuaEngine engine, string title, string message, string callbackFunction);

        /// <summary>
        /// The prompt input is masked.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string PromptPassword(string title, string message);

        /// <summary>
        /// Non-blocking variant of PromptPassword; the masked input is handed to the named callback
        /// rather than returned.
        /// </summary>
        void PromptPassword(ILuaEngine engine, string title, string message, string callbackFunction);


        /// <summary>
        /// The select.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="possibilities">
        /// The possibilities.
        /// </param>
        /// <returns>
        /// The selected index.
        /// </returns>
        int Select(string title, object possibilities, int cancelIndex = 0);

        /// <summary>
        /// The print.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        void Print(object value);

        /// <summary>
        /// Opens another app by name on behalf of the script running in the given engine.
        /// </summary>
        void OpenApp(ILuaEngine engine, string appName);

        /// <summary>
        /// Logs the current user off; the engine identifies the calling script.
        /// </summary>
        void Logoff(ILuaEngine engine);

        /// <summary>
        /// Creates a signature capture control bound to the given engine, so that its events can
        /// reach that engine's script functions.
        /// </summary>
        ISignaturePad CreateSignaturePad(ILuaEngine engine);

        /// <summary>
        /// The open detail form.
        /// </summary>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="guid">
        /// The guid.
        /// </param>
        /// <param name="designName">
        /// The design name.
        /// </param>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <returns>
        /// </returns>
        ILuaTask OpenDetailFormAsync(ILuaEngine engine, string databaseName, string guid, string designName, string caption = null);

        /// <summary>
        /// Blocking counterpart of OpenDetailFormAsync. It returns a plain object instead of an
        /// ILuaTask, so the caller cannot await completion through the task interface.
        /// </summary>
        object OpenDetailForm(ILuaEngine engine, string databaseName, string guid, string designName, string caption = null);

        /// <summary>
        /// The get media service.
        /// </summary>
        /// <returns>
        /// The <see cref="IMediaService"/>.
        /// </returns>
        IMediaService GetMediaService(ILuaEngine engine);

        /// <summary>
        /// The start reloading.
        /// </summary>
        void StartLoading();

        /// <summary>
        /// The end loading.
        /// </summary>
        void EndLoading();

        /// <summary>
        /// The file open.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string FileOpen();

        /// <summary>
        /// The file open.
        /// </summary>
        /// <param name="defaultExtension">
        /// The default extension.
        /// </param>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string FileOpen(string defaultExtension, string filter);

        /// <summary>
        /// Opens a list for the database with its default design. Returns a task that the script
        /// can wait on or attach handlers to.
        /// </summary>
        ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, string caption = null);

        /// <summary>
        /// Opens a list restricted by a filter that is passed as an untyped object, so that a
        /// script table can be handed in directly.
        /// </summary>
        ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, object filter, string caption = null);

        /// <summary>
        /// Opens a list with a named list design, filling that design's variables from the given
        /// object.
        /// </summary>
        ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, string listDesignName, object variables, string caption = null);


        /// <summary>
        /// Blocking counterpart of the matching OpenListAsync overload.
        /// </summary>
        object OpenList(ILuaEngine engine, string databaseName, string caption = null);

        /// <summary>
        /// Blocking counterpart of the filtered OpenListAsync overload.
        /// </summary>
        object OpenList(ILuaEngine engine, string databaseName, object filter, string caption = null);

        /// <summary>
        /// Blocking counterpart of the OpenListAsync overload that takes a list design and
        /// variables.
        /// </summary>
        object OpenList(ILuaEngine engine, string databaseName, string listDesignName, object variables, string caption = null);

        /// <summary>
        /// Opens the document identified by guid, scoped to the named object, and returns a task
        /// for the script to follow.
        /// </summary>
        ILuaTask OpenDocumentAsync(ILuaEngine engine, string documentGuid, string objectName);

        /// <summary>
        /// Blocking counterpart of OpenDocumentAsync.
        /// </summary>
        object OpenDocument(ILuaEngine engine, string documentGuid, string objectName);

        /// <summary>
        /// Fetches the document's content as a Base64 string through a task instead of displaying
        /// it.
        /// </summary>
        ILuaTask OpenDocumentAsBase64String(ILuaEngine engine, string documentGuid, string objectName);

        /// <summary>
        /// All Create* factories take the engine so that events registered through AddEvent can
        /// reach functions in that engine's script.
        /// </summary>
        ITimePicker CreateTimePicker(ILuaEngine engine);

        IDatePicker CreateDatePicker(ILuaEngine engine);

        IDateTimePicker CreateDateTimePicker(ILuaEngine engine);

        IMapView CreateMapView(ILuaEngine engine);

        IWebView CreateWebView(ILuaEngine engine);

        ICustomDrawControl CreateCustomDrawControl(ILuaEngine engine);

        IVideoPlayer CreateVideoPlayer(ILuaEngine engine);

        IImageView CreateImageView(ILuaEngine engine);

        /// <summary>
        /// Creates an image view whose content is given as a Base64-encoded string.
        /// </summary>
        IImageView CreateImageView(ILuaEngine engine, string base64EncodedString);

        /// <summary>
        /// Creates a number field. The maximum length defaults to 20 characters; decimal places
        /// only matter for number types that use them.
        /// </summary>
        INumberField CreateNumberField(ILuaEngine engine, bool thousandSeparatorEnabled, LuaNumberType numberType, int decimalPlaces, int maxLength = 20);

        IButton CreateButton(ILuaEngine engine, string text);

        ILabel CreateLabel(ILuaEngine engine);

        ILabel CreateLabel(ILuaEngine engine, string text);

        ITextField CreateTextField(ILuaEngine engine);

        IStackLayout CreateStackLayout(ILuaEngine engine);

        IScrollView CreateScrollView(ILuaEngine engine);

        ICheckBox CreateCheckBox(ILuaEngine engine);

        IMultiLine CreateMultiLine(ILuaEngine engine);

        IListBox CreateListBox(ILuaEngine engine);

        /// <summary>
        /// Wraps content in a form. With noScroll set, the form does not add a scroll container, so
        /// oversized content can be clipped.
        /// </summary>
        IForm CreateForm(ILuaEngine engine, IUserInterfaceElement content, bool noScroll = false);


        /// <summary>
        /// Column widths and fields are untyped objects so that script tables can be passed in.
        /// Both describe the same columns and are expected to line up one-to-one.
        /// </summary>
        IGrid CreateStaticGrid(ILuaEngine engine, object columnWidths, object fields);

        /// <summary>
        /// Creates a database-bound grid with its default columns; the filter is a script-side
        /// object.
        /// </summary>
        IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter);


        /// <summary>
        /// Same as the filtered CreateGrid overload, with explicit column widths and fields.
        /// </summary>
        IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object columnWidths, object fields);


        /// <summary>
        /// Filtered grid with an initial ordering given as an untyped object.
        /// </summary>
        IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object orderBy);


        /// <summary>
        /// Combines filter, ordering and explicit columns.
        /// </summary>
        IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object orderBy, object columnWidths, object fields);


        /// <summary>
        /// Full overload that adds per-column horizontal alignments and optional text wrapping.
        /// Text wrapping is off by default.
        /// </summary>
        IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object orderBy, object columnWidths, object fields, object horizontalAlignments, bool textWrap = false);


        /// <summary>
        /// Creates a selection dialog grid over a database, limited by the filter.
        /// </summary>
        IGridSelect CreateGridSelect(ILuaEngine engine, string databaseName, object filter);

        ///<summary>
        /// Creates a new grid select.
        /// </summary>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <param name="columnWidths">
        /// The column widths.
        /// </param>
        /// <param name="fields">
        /// The fields.
        /// </param>
        /// <returns>
        /// </returns>
        IGridSelect CreateGridSelect(ILuaEngine engine, string databaseName, object filter, object columnWidths, object fields);

        ///<summary>
        /// Creates a new static grid.
        /// </summary>
        /// <param name="columnWidths">
        /// The column widths.
        /// </param>
        /// <param name="fields">
        /// The fields.
        /// </param>
        /// <param name="horizontalAlignments">
        /// </param>
        /// <returns>
        /// </returns>
        IGrid CreateStaticGrid(ILuaEngine engine, object columnWidths, object fields, object horizontalAlignments, bool textWrap = false);

        /// <summary>
        /// The close.
        /// </summary>
        void Close(ILuaEngine engine);

        /// <summary>
        /// Shows or hides a loading indicator for the calling engine. With fullscreen set, it
        /// covers the whole screen instead of the engine's own view.
        /// </summary>
        void ShowLoadingIndicator(ILuaEngine engine, bool show, bool fullscreen = false);
    }

    /// <summary>
    /// Persistent per-user key/value settings for scripts. Each value type has its own setter and
    /// getter, so a key should always be read back with the same type it was written with.
    /// </summary>
    public interface IUserPreferences {

        /// <summary>
        /// Use Exists to tell a stored default value apart from a key that was never written.
        /// </summary>
        bool Exists(
            string key);

        void SetString(
            string key,
            string value);

        string GetString(
            string key);

        void SetBoolean(
            string key,
            bool value);

        bool GetBoolean(
            string key);

        void SetInteger(
            string key,
            int value);

        int GetInteger(
            string key);

        void SetDouble(
            string key,
            double value);

        double GetDouble(
            string key);

        /// <summary>
        /// Secrets are stored and read asynchronously, unlike the plain setters and getters; await
        /// the task before relying on the stored value.
        /// </summary>
        Task SetSecret(
            string key,
            string value);

        Task<string> GetSecret(
            string key);
    }


    /// <summary>
    /// The Utils Interface.
    /// </summary>
    public interface IUtils {

        /// <summary>
        /// The add timer.
        /// </summary>
        /// <param name="engine">
        /// The engine.
        /// </param>
        /// <param name="callbackFunctionName">
        /// The callback.
        /// </param>
        /// <param name="timeIntervalMillis">
        /// The time interval millis.
        /// </param>
        /// <returns>
        /// The <see cref="Timer"/>.
        /// </returns>
        System.Timers.Timer CreateTimer(ILuaEngine engine, string callbackFunctionName, int timeIntervalMillis);


        /// <summary>
        /// Stops every timer created through CreateTimer, regardless of which engine created it.
        /// </summary>
        void StopAllTimers();

        /// <summary>
        /// The convert string to date.
        /// </summary>
        /// <param name="inputDate">
        /// The input date.
        /// </param>
        /// <returns>
        /// The <see cref="DateTime"/>.
        /// </returns>
        DateTime ConvertStringToDate(string inputDate);

        /// <summary>
        /// The style.
        /// </summary>
        /// <param name="applyToRow">
        /// The apply to row.
        /// </param>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="foreground">
        /// The foreground.
        /// </param>
        /// <param name="background">
        /// The background.
        /// </param>
        /// <param name="arg0">
        /// The argument 0.
        /// </param>
        /// <returns>
        /// The <see cref="IStyle"/>.
        /// </returns>
        Velrinex.Client.Common.Lua.ConditionalFormatting.IStyle Style(
            bool applyToRow,
            string fieldName,
            LuaColor foreground = default,
            LuaColor background = default,
            object arg0 = null);



        /// <summary>
        /// The style.
        /// </summary>
        /// <param name="applyToRow">
        /// The apply to row.
        /// </param>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="foreground">
        /// The foreground.
        /// </param>
        /// <param name="background">
        /// The background.
        /// </param>
        /// <returns>
        /// The <see cref="IStyle"/>.
        /// </returns>
        ConditionalFormatting.IStyle Style(
            bool applyToRow,
            string fieldName,
            LuaColor foreground = default,
            LuaColor background = default
            );

        /// <summary>
        /// The import.
        /// </summary>
        /// <param name="engine">
        /// The engine.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="version">
        /// The version.
        /// </param>
        Task Import(ILuaEngine engine, string name, int version, Common.LuaLibType type = Common.LuaLibType.Release);

        /// <summary>
        /// The format.
        /// </summary>
        /// <param name="formatString">
        /// The format string.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string Format(string formatString, params object[] value);

        /// <summary>
        /// Turns a value into a string that Deserialize can read back.
        /// </summary>
        string Serialize(object @object);

        /// <summary>
        /// Inverse of Serialize; returns an untyped object that the caller must cast or inspect.
        /// </summary>
        object Deserialize(string serializedObject);

        /// <summary>
        /// The path is relative, not absolute. When append is false, the file is overwritten
        /// instead of extended.
        /// </summary>
        void AppendToFile(string relativePath, string text, bool append = true);

        /// <summary>
        /// Looks up a display text by key for the current language.
        /// </summary>
        string GetLocalizedText(string key);
    }

    /// <summary>
    /// Video source handed to IVideoPlayer; only the data source string is exposed.
    /// </summary>
    public interface IVideo {

        string DataSource { get; }

    }
}

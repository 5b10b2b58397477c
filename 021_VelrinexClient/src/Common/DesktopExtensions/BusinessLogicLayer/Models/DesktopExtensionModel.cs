/*
 * Holds one desktop extension (a name, a path geometry with a fill color, a Lua script and a
 * caption) and stores it as JSON in the WorkFlow column of t_WorkFlow rows. Rows are matched on
 * ObjectGUID, IsPackage "1" and Name. The static lookups open the table with that filter and
 * deserialize each row's JSON. Save validates the required fields and renders the path into a
 * base64 PNG icon. It then serializes the whole object and either updates the matching row or
 * inserts a new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Converters;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Newtonsoft.Json;
using TileColor = Velrinex.Client.Controls.Dashboard.Enumerables.TileColor;

namespace Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models
{
    public class DesktopExtensionModel
    {
        private string _name;
        private string _path;
        private ColorWrapper? _pathColor;
        private string _luaScript;
        private string _databaseObjectGuid;
        private string? _generatedIcon;
        private string? _caption;

        #region Properties

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
            }
        }

        public string Path
        {
            get => _path;
            set { _path = value; }
        }

        /// <summary>
        /// Read and written through EnumWrapperToJsonConverter with ColorWrapper and TileColor as
        /// type arguments. RefreshImage casts the value to TileColor to choose the icon fill.
        /// </summary>
        [JsonConverter(typeof(EnumWrapperToJsonConverter<ColorWrapper, TileColor>))]
        public ColorWrapper? PathColor
        {
            get => _pathColor;
            set
            {
                _pathColor = value;
            }
        }

        public string LuaScript
        {
            get => _luaScript;
            set { _luaScript = value; }
        }

        public string DatabaseObjectGuid
        {
            get => _databaseObjectGuid;
            set { _databaseObjectGuid = value; }
        }

		/// <summary>
		/// Stored under the JSON key "GI", so renaming the property does not change the saved key.
		/// Save refills it through GenerateIcon whenever Path is set.
		/// </summary>
		[JsonProperty("GI")]
		public string? GeneratedIcon
		{
            get => _generatedIcon;
            set
            {
                _generatedIcon = value;
            }
        }

        /// <summary>
        /// Stored under the JSON key "CaptionDe". Save copies Name into it when it is null or
        /// empty.
        /// </summary>
        [JsonProperty("CaptionDe")]
		public string? Caption
		{
			get => _caption;
			set
			{
				_caption = value;
			}
		}

        /// <summary>
        /// Derived from Caption through Program.Localized on every read and never written to JSON.
        /// </summary>
        [JsonIgnore]
		public string? LocalizedCaption => Program.Localized(this.Caption);

        /// <summary>
        /// The tool button that stands for this extension on the desktop (VelrinexDesktop.AddExtensionButton finds the
        /// extension of a clicked button by it). Not saved with the extension.
        /// </summary>
        [JsonIgnore]
        public Velrinex.Client.Windows.Controls.ToolButtonViewModel? Button { get; set; }

        #endregion

		public DesktopExtensionModel()
		{
		}

		#region Static methods.

		/// <summary>
		/// Returns null when no row matches. When several rows match, only the first is read.
		/// DatabaseObjectGuid is set from the argument after deserializing, so the GUID in the
		/// stored JSON is replaced.
		/// </summary>
		public static async Task<DesktopExtensionModel?> GetExtensionByName(IServerConnector connector, string name, string databaseObjectGuid)
        {
            DesktopExtensionModel? desktopExtension = null;

            var workFlowDataTable = new ServerConnectorDataTable(connector, ObjectNames.t_WorkFlow, new cFieldNames { "WorkFlow" });
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("ObjectGUID", Velrinex.Types.eFieldComparison.Equal, databaseObjectGuid));
            filter.Comparisons.Add(new cFilterComparison(Velrinex.Types.eFieldConjunction.AND, "IsPackage", Velrinex.Types.eFieldComparison.Equal, "1"));
            filter.Comparisons.Add(new cFilterComparison(Velrinex.Types.eFieldConjunction.AND, "Name", Velrinex.Types.eFieldComparison.Equal, name));
            await workFlowDataTable.Open(filter);

            if (workFlowDataTable.Rows.Count <= 0)
                return desktopExtension;

            desktopExtension = JsonConvert.DeserializeObject<DesktopExtensionModel>(workFlowDataTable.Rows[0]["WorkFlow"].ToString()!);

			desktopExtension!.DatabaseObjectGuid = databaseObjectGuid;

			return desktopExtension;
		}

        /// <summary>
        /// A null or empty name list returns an empty list without querying. Otherwise one query
        /// with an In comparison fetches all names. Unlike GetExtensionByName, each result keeps
        /// the DatabaseObjectGuid stored in its own JSON.
        /// </summary>
        public async static Task<IEnumerable<DesktopExtensionModel>> GetExtensionsByNames(IServerConnector serverConnector, IList<string> extensionNames, string databaseObjectGuid)
		{
            List<DesktopExtensionModel> extensions = new();

			if (extensionNames != null && extensionNames.Any())
            {
				var workFlowDataTable = new ServerConnectorDataTable(serverConnector, ObjectNames.t_WorkFlow, new cFieldNames { "WorkFlow" });
				var filter = new cFilter();
				filter.Comparisons.Add(new cFilterComparison("ObjectGUID", Velrinex.Types.eFieldComparison.Equal, databaseObjectGuid));
				filter.Comparisons.Add(new cFilterComparison(Velrinex.Types.eFieldConjunction.AND, "IsPackage", Velrinex.Types.eFieldComparison.Equal, "1"));
                filter.Comparisons.Add(new cFilterComparison(Velrinex.Types.eFieldConjunction.AND, "Name", Velrinex.Types.eFieldComparison.In, extensionNames.ToList()));
				await workFlowDataTable.Open(filter);

				if (workFlowDataTable.Rows.Count > 0)
				{
                    extensions.AddRange(workFlowDataTable.Rows
                                        .Select(row => JsonConvert.DeserializeObject<DesktopExtensionModel>(
                                                                   row["WorkFlow"].ToString()!)));
				}
			}

			return extensions;
		}

		#endregion

		/// <summary>
		/// The icon is generated before validation, so GeneratedIcon changes even when validation
		/// fails. Each missing field shows a message and returns false, checked in the order
		/// script, path, name, object GUID. True is returned both after a write and when the user
		/// declines to overwrite, so true does not prove a save. Passing force skips the overwrite
		/// question.
		/// </summary>
		public async Task<bool> Save(IServerConnector connector, bool force = false)
        {
            this.GenerateIcon();

            if (string.IsNullOrEmpty(this.LuaScript))
            {
                VelrinexMessageBox.Show(DesktopExtensionMessages.LuaScriptMissing, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                return false;
            }

            if (string.IsNullOrEmpty(this.Path))
            {
                VelrinexMessageBox.Show(DesktopExtensionMessages.PathMissing, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                return false;
            }

            if (string.IsNullOrEmpty(this.Name))
            {
                VelrinexMessageBox.Show(DesktopExtensionMessages.NameMissing, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                return false;
            }

            if (string.IsNullOrEmpty(this.DatabaseObjectGuid))
            {
                VelrinexMessageBox.Show(DesktopExtensionMessages.DatabaseObjectMissing, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                return false;
            }

            if (string.IsNullOrEmpty(this.Caption))
                this.Caption = this.Name;

            // The same ObjectGUID, IsPackage and Name filter as the lookups decides whether this
            // save overwrites a row or inserts one.
            ServerConnectorDataTable workFlowDataTable = new ServerConnectorDataTable(connector, ObjectNames.t_WorkFlow);
            cFilter filter = new cFilter();

            // Get item ->
            filter.Comparisons.Add(new cFilterComparison("ObjectGUID", Velrinex.Types.eFieldComparison.Equal, this.DatabaseObjectGuid));
            filter.Comparisons.Add(new cFilterComparison(Velrinex.Types.eFieldConjunction.AND, "IsPackage", Velrinex.Types.eFieldComparison.Equal, "1"));
            filter.Comparisons.Add(new cFilterComparison(Velrinex.Types.eFieldConjunction.AND, "Name", Velrinex.Types.eFieldComparison.Equal, this.Name));

            await workFlowDataTable.Open(filter);

            if (workFlowDataTable.Rows.Count > 0)
            {
                // The object does exist ->
                var question = string.Format(DesktopExtensionMessages.OverwriteExistingQuestion, this.Name);

                if (!force)
                {
                    // Any answer other than Yes, including closing the box, leaves the row as it
                    // is.
                    MessageBoxResult userResult = VelrinexMessageBox.Show(question, MessageBoxButton.YesNo, MessageBoxImage.Question, null, true);

                    if (userResult != MessageBoxResult.Yes)
                        return true;
                }

                // Serialized after GenerateIcon and the Caption default, so both are part of the
                // stored JSON.
                var json = JsonConvert.SerializeObject(this, Formatting.Indented);

                // Edit must come before SetFieldValue, and Update writes the changed values back.
                await workFlowDataTable.Edit();
                await workFlowDataTable.SetFieldValue("WorkFlow", json);
                await workFlowDataTable.SetFieldValue("Name", this.Name);
				await workFlowDataTable.Update();
            }
            else
            {
				// The object doesn't exist ->
                var json = JsonConvert.SerializeObject(this, Formatting.Indented);

				// A new entry is inserted for the object's GUID, marked as a package with "1", the
				// same key and flag the lookups filter on.
				await connector.InsertRecord(ObjectNames.t_WorkFlow, new cFields
				{
					{ "ObjectGUID", new cField("ObjectGUID", this.DatabaseObjectGuid) },
					{ "IsPackage", new cField("IsPackage", "1") },
					{ "Name", new cField("Name", this.Name) },
					{ "WorkFlow", new cField("WorkFlow", json) }
				});
			}

			return true;
		}

        /// <summary>
        /// Skips silently when Path is empty, which keeps any earlier GeneratedIcon. The path is
        /// drawn into a 96x96 bitmap at 96 DPI. The bitmap is PNG-encoded into memory and read back
        /// through System.Drawing to get a byte array for base64.
        /// </summary>
        private void GenerateIcon()
        {
            if (string.IsNullOrEmpty(this.Path))
                return;

            var bitmap = new RenderTargetBitmap(96, 96, 96, 96, System.Windows.Media.PixelFormats.Default);

			var image = new Image();
            image.Source = this.RefreshImage(this.Path) as DrawingImage;
			// Arrange gives the Image a 96x96 layout rectangle so Render draws it at that size.
			image.Arrange(new System.Windows.Rect(0, 0, 96, 96));
            bitmap.Render(image);

			var png = new PngBitmapEncoder();
            png.Frames.Add(BitmapFrame.Create(bitmap));

            var ms = new MemoryStream();

            try
			{
				png.Save(ms);
				ms.Flush();

				// The stream sits at its end after png.Save, so it is rewound for
				// System.Drawing.Bitmap to read from the first byte.
				ms.Seek(0, SeekOrigin.Begin);

				this.GeneratedIcon = Convert.ToBase64String((byte[])new System.Drawing.ImageConverter().ConvertTo(new System.Drawing.Bitmap(ms), typeof(byte[]))!);
			}
            finally
            {
                // The finally block disposes the stream even when encoding or conversion throws.
                ms?.Dispose();
            }
        }

        /// <summary>
        /// Builds a vector image of the path with a white fill when PathColor is TileColor.White
        /// and a black fill otherwise, including when it is null. The outline is a 0.5-wide gray
        /// pen. Path markup that Geometry.Parse cannot read throws, and the exception leaves
        /// GenerateIcon and Save.
        /// </summary>
        private ImageSource? RefreshImage(string pathData)
        {
            var drawingImage = new DrawingImage();
            var path = new GeometryDrawing { Brush = this.PathColor is not null && (TileColor)this.PathColor == TileColor.White ? Brushes.White : Brushes.Black };
            path.Pen = new Pen(Brushes.Gray, 0.5);

            var geometry = Geometry.Parse(pathData);
            path.Geometry = geometry;
            drawingImage.Drawing = path;

            return drawingImage;
        }
    }
}

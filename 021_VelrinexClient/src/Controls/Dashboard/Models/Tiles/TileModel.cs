/*
 * Abstract base for dashboard tiles, stored as JSON text in the TILEDATA column of the
 * DSISYS_Tiles table and keyed by the TILENAME column. The static loaders read the rows for a name
 * together with the DEFAULT and GROUPDEFAULT rows, turn each JSON text into a concrete tile
 * through TileModelConverter, and set TileName from the request or the row. WriteToDatabase
 * renders the vector Path into a base64 PNG icon, then inserts a new row or, after a confirmation,
 * overwrites the loaded row. Derived classes supply their defaults through Initialization, which
 * the parameterless constructor calls.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls.Properties;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Common.Converters;
using Image = System.Windows.Controls.Image;
using Velrinex.Client.Controls.Dashboard.Converters;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    /// <summary>
    /// Opt-in serialization writes only the members marked JsonProperty, under the short keys
    /// shown, so TileName and IsRefreshable never appear in TILEDATA.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class TileModel
    {
        /// <summary>
        /// Backing fields for the three enum wrappers; each is written as its enum value through
        /// EnumWrapperToJsonConverter.
        /// </summary>
        private ColorWrapper _backgroundColor;
        private TileSizeWrapper _tileSize;
        private TileTypeWrapper _tileType;

        #region Json-Serialisierung

        /// <summary>
        /// Also decides the icon colour: a White background gives a black glyph in CreateImage, and
        /// any other value or null gives a white glyph.
        /// </summary>
        [JsonProperty("BG")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<ColorWrapper,TileColor>))]
        public ColorWrapper BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                _backgroundColor = value;
            }
        }

        [JsonProperty("WPBG")]
        public string WebPortalBackgroundColor
        {
            get => _webPortalBackgroundColor;
            set
            {
                _webPortalBackgroundColor = value;
            }
        }

        [JsonProperty("WPFC")]
        public string WebPortalForegroundColor
        {
            get => _webPortalForegroundColor;
            set
            {
                _webPortalForegroundColor = value;
            }
        }

        [JsonProperty("PT")]
        public string Path
        {
            get => _path;
            set
            {
                _path = value;
            }
        }

        [JsonProperty("GI")]
        public string GeneratedIcon
        {
            get => _generatedIcon;
            set
            {
                _generatedIcon = value;
            }
        }

        /// <summary>
        /// Not serialized; the loaders set it from the requested name or the TILENAME column, and
        /// WriteToDatabase needs it to be non-empty.
        /// </summary>
        public string TileName
        {
            get => _tileName;
            set
            {
                _tileName = value;
            }
        }

        [JsonProperty("CDE")]
        public string Caption
        {
            get => _caption;
            set
            {
                _caption = value;
            }
        }

        [JsonProperty("AS")]
        public string ActionScript
        {
            get => _actionScript;
            set
            {
                _actionScript = value;
            }
        }

        [JsonProperty("TS")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<TileSizeWrapper, TileSize>))]
        public TileSizeWrapper TileSize
        {
            get => _tileSize;
            set
            {
                _tileSize = value;
            }
        }

        [JsonProperty("TT")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<TileTypeWrapper, TileType>))]
        public TileTypeWrapper TileType
        {
            get => _tileType;
            set
            {
                _tileType = value;
            }
        }

        /// <summary>
        /// True for a tile that loads its data from the server, so the layout loads (and
        /// refreshes) its data.
        /// </summary>
        [JsonIgnore]
        public bool IsRefreshable => this is QueryableTileModel;

        /// <summary>
        /// Marks a tile as usable while the connector is offline; GetTilesByNamesMethod keeps such
        /// tiles when it filters in offline mode.
        /// </summary>
        [JsonProperty("OL")]
        public bool Offline
        {
            get => _offline;
            set
            {
                _offline = value;
            }
        }

        #endregion Json-Serialisierung

        /// <summary>
        /// A new tile: the derived class sets its defaults (its tile type first) in Initialization.
        /// </summary>
        protected TileModel()
        {
            Initialization();
        }

        /// <summary>
        /// Copies the shared settings from another tile and does not call Initialization; a null
        /// model leaves every field at its default value.
        /// </summary>
        protected TileModel(TileModel model)
        {
            if (model == null)
                return;

            BackgroundColor = model.BackgroundColor;
            GeneratedIcon = model.GeneratedIcon;
            _path = model._path;
            _actionScript = model._actionScript;
            _caption = model._caption;
            Offline = model.Offline;
            _tileName = model._tileName;
            TileType = model.TileType;
            TileSize = model.TileSize;
        }

        /// <summary>
        /// The query matches the requested name and also DEFAULT and GROUPDEFAULT, so the result
        /// can hold up to three kinds of row.
        /// </summary>
        public static async Task<TileModel> GetTileByName(IServerConnector connector, string tileName)
        {
            var ctb = new ServerConnectorDataTable(connector, @"DSISYS_Tiles", new cFieldNames { "TILEDATA" });
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("TILENAME", eFieldComparison.Equal, "DEFAULT"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "TILENAME", eFieldComparison.Equal, "GROUPDEFAULT"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "TILENAME", eFieldComparison.Equal, tileName));
            await ctb.Open(filter);

            TileModel ret = null;
            // Only the first returned row is deserialized, whichever of the matched names it has;
            // no rows gives null.
            if (ctb.RowCount > 0)
            {
                ret = JsonConvert.DeserializeObject<TileModel>(ctb.Rows[0].Field<string>("TILEDATA"), new TileModelConverter());
                if (ret != null)
                    ret.TileName = tileName;
            }

            return ret;
        }

        /// <summary>
        /// Builds the dataset request without running it; the caller runs it, and AfterAction then
        /// fills Result.
        /// </summary>
        public static OpenDataSetMethodWithResult<IEnumerable<TileModel>> GetTilesByNamesMethod(IServerConnector connector, IEnumerable<string> tileNames)
        {
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("TILENAME", eFieldComparison.Equal, "DEFAULT"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "TILENAME", eFieldComparison.Equal, "GROUPDEFAULT"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "TILENAME", eFieldComparison.In, tileNames.ToInOperator(connector)));

            var ret = new OpenDataSetMethodWithResult<IEnumerable<TileModel>>(@"DSISYS_Tiles", connector.SessionGUID,
                new cFieldNames { "TILEDATA", "TILENAME" }, filter, null);
            // Each row is parsed on its own: a row that throws is logged and skipped, and a row
            // that yields null is dropped, so one bad row does not lose the others.
            ret.AfterAction = x =>
            {
                var tiles = new List<TileModel>();
                if (x.Table.Rows.Count > 0)
                    tiles.AddRange(x.Table.Rows.Select(row =>
                                                {
                                                    try
                                                    {
                                                        var tile = JsonConvert.DeserializeObject<TileModel>(row.Field<string>("TILEDATA"), new TileModelConverter());
                                                        if (tile == null)
                                                            return null;
                                                        tile.TileName = row.Field<string>("TILENAME");
                                                        return tile;
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        typeof(TileModel).LogError("Tile could not be read.", ex);
                                                        return null;
                                                    }
                                                })
                                         .Where(t => t != null)
                                         .Where(t => !connector.IsOffline || t.Offline || t.Path == "OFFLINE"));
                ret.Result = tiles;
            };

            // With no names, the request is marked not to execute and Result is already an empty
            // list, so callers still get a non-null sequence.
            if (!tileNames.Any())
            {
                ret.ShouldExecute = false;
                ret.Result = new List<TileModel>();
            }
            return ret;
        }

        /// <summary>
        /// Leaves GeneratedIcon unchanged when Path is empty; otherwise it overwrites GeneratedIcon
        /// with a fresh rendering.
        /// </summary>
        private void RenderGeneratedIcon()
        {
            if (string.IsNullOrEmpty(Path))
                return;

            var image = new Image
            {
                Source = CreateImage(Path) as DrawingImage
            };

            // The image is never placed in a visual tree, so it is arranged into a 96x96 box
            // before rendering or it would render with no size.
            image.Arrange(new Rect(0, 0, 96, 96));

            // 96x96 pixels at 96 DPI, so one device-independent unit maps to one pixel.
            var bmp = new RenderTargetBitmap(96, 96, 96, 96, PixelFormats.Default);
            bmp.Render(image);
            var pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(bmp));
            using var memoryStream = new MemoryStream();
            pngEncoder.Save(memoryStream);
            memoryStream.Flush();

            // Save leaves the stream at its end, so the position is reset before the bitmap reads
            // from it.
            memoryStream.Seek(0, SeekOrigin.Begin);
            // The PNG is decoded into a System.Drawing bitmap and converted back to a byte array,
            // and those bytes are stored as base64.
            GeneratedIcon = Convert.ToBase64String((byte[])new System.Drawing.ImageConverter().ConvertTo(new System.Drawing.Bitmap(memoryStream), typeof(byte[])));
        }

        private string _generatedIcon;
        private string _path;
        private string _actionScript;
        private string _caption;
        private string _tileName;
        private string _webPortalForegroundColor;
        private string _webPortalBackgroundColor;
        private bool _offline;

        /// <summary>
        /// The argument is WPF path markup; Geometry.Parse throws on text it cannot read, and that
        /// exception leaves WriteToDatabase before the name check.
        /// </summary>
        private ImageSource CreateImage(string Geometrych)
        {
            var gDrawing = new DrawingImage();
            // The fill contrasts with the background, and the transparent 0.5 pen means the
            // outline adds no visible stroke.
            var drawing = new GeometryDrawing(BackgroundColor != null && (TileColor)BackgroundColor == TileColor.White ? Brushes.Black : Brushes.White, new Pen(Brushes.Transparent, 0.5), Geometry.Parse(Geometrych));
            gDrawing.Drawing = drawing;
            return gDrawing;
        }


        /// <summary>
        /// The base tile yields only its ActionScript, which may be null; overrides can yield
        /// further scripts.
        /// </summary>
        public virtual IEnumerable<string> GetLua()
        {
            yield return ActionScript;
        }

        #region Initialization

        /// <summary>
        /// Runs inside the base constructor, before the body of the derived constructor, so derived
        /// constructor bodies can still overwrite what it sets.
        /// </summary>
        protected abstract void Initialization();

        #endregion

        /// <summary>
        /// Returns false only when TileName is empty; true is also returned when the user declines
        /// the overwrite, so true does not prove that anything was written.
        /// </summary>
        public async Task<bool> WriteToDatabase(IServerConnector connector, bool force = false)
        {
            // Rendering runs first, so an icon is produced even when the method then stops because
            // the name is missing.
            RenderGeneratedIcon();

            if (string.IsNullOrEmpty(TileName))
            {
                ClientMethods.ShowMessageBox(Resources.Tile_WriteToDatabase_Dialog_Nachricht_NameMissing, DialogButtons.Ok);
                return false;
            }

            // An empty caption defaults to the tile name before serialization, so the stored JSON
            // always holds a caption.
            if (string.IsNullOrEmpty(Caption))
                Caption = TileName;

            var ctb = new ServerConnectorDataTable(connector, "DSISYS_Tiles");
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("TILENAME", eFieldComparison.Equal, "DEFAULT"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "TILENAME", eFieldComparison.Equal, "GROUPDEFAULT"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "TILENAME", eFieldComparison.Equal, TileName));
            await ctb.Open(filter);

            // No matching row means no DEFAULT, GROUPDEFAULT or same-name row exists; the tile is
            // then inserted as a new row with GROUPDEFAULT passed to InsertTileAsync.
            if (ctb.Table.Rows.Count == 0)
            {
                var newJsonString = JsonConvert.SerializeObject(this, Formatting.Indented);
                await connector.InsertTileAsync(TileName, "GROUPDEFAULT", newJsonString);
                return true;
            }

            // With force set, an existing row is overwritten without asking.
            if (!force)
            {
                var ret = ClientMethods.ShowMessageBox(
                    string.Format(Resources.Tile_WriteToDatabase_Dialog_Nachricht_ConfirmChange, TileName),
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (ret != MessageBoxResult.Yes)
                    return true;
            }

            var jsonString = JsonConvert.SerializeObject(this, Formatting.Indented);
            // Edits whichever row the open table is positioned on, which can be a DEFAULT or
            // GROUPDEFAULT row, and writes both the JSON and TileName into it.
            await ctb.Edit();
            await ctb.SetFieldValue("TILEDATA", jsonString);
            await ctb.SetFieldValue("TILENAME", TileName);

            await ctb.Update();

            return true;
        }
    }
}

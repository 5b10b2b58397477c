using Velrinex.Client.Common.Models;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Each setter stores the field before notifying, so bindings read the new value.
    /// </summary>
    public class ToolButtonViewModel : ModelBase
    {
        Visibility visible;

        string name;

        string caption;

        private string _luaScript;

        public string LuaScript { get => _luaScript;
            set
            {
                _luaScript = value;
                // Raised on every assignment, even when the value is unchanged. nameof keeps the
                // notified name matching the bound property.
                OnPropertyChanged(nameof(LuaScript));
            }
        
        }

        Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel selectedLuaExtension;

        public Visibility Visible
        {
            get => visible;
            set
            {
                visible = value;
                OnPropertyChanged(nameof(Visible));
            }
        }
        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string Caption
        {
            get => caption;
            set
            {
                caption = value;
                OnPropertyChanged(nameof(Caption));
            }
        }

        /// <summary>
        /// Newtonsoft.Json reads and writes this property through the named converter instead of
        /// its default handling, so the saved form of the extension depends on that converter.
        /// </summary>
        [JsonConverter(typeof(Windows.Controls.VelrinexGridSettings.Converters.SettingObjectModelToJsonConverter))]
        public Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel SelectedLuaExtension
        {
            get => selectedLuaExtension;
            set
            {
                selectedLuaExtension = value;
                OnPropertyChanged(nameof(SelectedLuaExtension));
            }
        }

        Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel model;

        /// <summary>
        /// The setting the saved design gives the button (whether its icon is hidden).
        /// </summary>
        public Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel Model
        {
            get => model;
            set
            {
                model = value;
                OnPropertyChanged(nameof(Model));
            }
        }
    }

    
}

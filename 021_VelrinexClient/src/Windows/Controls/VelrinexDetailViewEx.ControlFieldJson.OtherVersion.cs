/*
 * Turns one form-designer control field into a compact, single-line JSON object. It first writes
 * three fixed entries: a literal string value, the field's Id and its ControlType. It then walks
 * the field's Properties list and adds only recognised settings whose current value is not a
 * default. Every key is shortened through GetPropertyNameShort. The text is taken from the
 * StringWriter only after the writer has been disposed.
 */
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Forms;
using Newtonsoft.Json;
using Exception = System.Exception;
using String = System.String;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        #region Get Form Designer Field Serialized Json

        /// <summary>
        /// Builds the JSON text in memory and returns it; no file or stream outside this method is
        /// involved.
        /// </summary>
        private String ControlFieldToJson(VelrinexControlField velrinexControlField)
        {
            #region Json serializer

            StringWriter json = new StringWriter(new StringBuilder());

            JsonWriter writer = new Newtonsoft.Json.JsonTextWriter(json);
            try
            {
                // No indentation or line breaks, so the result is one line.
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();

                writer.WritePropertyName(DetailViewDesignSettingsHelpers.GetPropertyNameShort("string_11246"));
                writer.WriteValue("string_99098");

                writer.WritePropertyName(DetailViewDesignSettingsHelpers.GetPropertyNameShort("string_6404"));
                // Id and ControlType are written on every call, even when they hold default
                // values; only the listed settings below are filtered.
                writer.WriteValue(velrinexControlField.Id);

                writer.WritePropertyName(DetailViewDesignSettingsHelpers.GetPropertyNameShort("string_98446"));
                writer.WriteValue(velrinexControlField.ControlType);

                // Properties drives which settings are considered, but each value is read from the
                // field object by reflection, so a listed key must match a public property name on
                // VelrinexControlField or GetProperty returns null and the call throws.
                foreach (var p in velrinexControlField.Properties)
                {
                    // Names not matched by any case fall through the switch untouched, so unlisted
                    // properties never reach the output.
                    switch (p.Name)
                    {
                        case "string_47116":
                        case "string_46936":
                        case "string_47360":
                        case "string_47220":
                        case "string_46894":
                        case "string_47156":
                        case "string_46978":
                        case "string_91430":
                        case "string_47252":
                        case "string_46852":
                        case "string_46674":
                        case "string_47188":
                            object value = velrinexControlField.GetType().GetProperty(p.Name).GetValue(velrinexControlField, null);

                            // This break leaves the switch, not the foreach, so a default value
                            // simply omits its key and the loop moves on to the next property.
                            if (IsDefaultValue(value, p.Name))
                                break;

                            writer.WritePropertyName(DetailViewDesignSettingsHelpers.GetPropertyNameShort(p.Name));

                            // A Brush is written through its string form rather than as an object.
                            if (value is Brush)
                                writer.WriteValue(value.ToString());
                            else
                                writer.WriteValue(value);
                            break;
                    }
                }

                writer.WriteEndObject();
            }
            finally
            {
                if (writer is not null)
                    ((IDisposable)writer).Dispose();
            }



            // JsonTextWriter closes the underlying StringWriter when disposed, but
            // StringWriter.ToString still returns the buffered text afterwards.
            return json.ToString();
            #endregion
        }
        #endregion

    }
}

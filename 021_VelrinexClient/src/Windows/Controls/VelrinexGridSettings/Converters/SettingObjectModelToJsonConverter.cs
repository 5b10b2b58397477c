/*
 * Stores a SettingObjectModel in JSON as its bare Value and rebuilds a model from that scalar on
 * read.
 */
using System;

using Velrinex.Client.Controls.Dashboard.Models;

using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings.Converters
{
  public class SettingObjectModelToJsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      SettingObjectModel settings = (SettingObjectModel)value;
      writer.WriteValue(settings.Value);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
      // A null or empty token yields null, not a model with an empty Value; a number or boolean
      // token becomes its string form.
      if (string.IsNullOrEmpty(Convert.ToString(reader.Value)))
        return null;
      SettingObjectModel target = new SettingObjectModel();
      target.Value = Convert.ToString(reader.Value);
      return target;
    }

    public override bool CanConvert(Type objectType)
    {
      return true;
    }
  }
}

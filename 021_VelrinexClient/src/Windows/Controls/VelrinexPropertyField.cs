using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The sounds a form field plays (VelrinexControlField.PlaySound): a sound file per field (the
    /// key of its definition record) and occasion. A field without one plays nothing.
    /// </summary>
    public static class VelrinexPropertyField
    {
        /// <summary>
        /// The occasions a field plays a sound on.
        /// </summary>
        public enum eSoundType
        {
            FieldValueChanged
        }

        /// <summary>
        /// The sound files (.wav) by field key and occasion.
        /// </summary>
        public static Dictionary<(string FieldId, eSoundType SoundType), string> SoundFiles { get; } = new Dictionary<(string FieldId, eSoundType SoundType), string>();
    }
}

namespace Velrinex.Client.Common.Utils.Types
{
    using System.Collections.Generic;
    using Velrinex.Client.Common.PluginAttribute;

    /// <summary>
    /// Plain field name/value pair exposed to plugins; setters store input unchanged, including
    /// null.
    /// </summary>
    [UsedByPlugins]
    public class UniqueFieldValue
    {

        /// <summary>
        /// Name of the field
        /// </summary>
        private string fieldname;

        /// <summary>
        /// Name of the field
        /// </summary>
        public string Fieldname
        {
            get => fieldname;

            set
            {
                fieldname = value;
            }
        }

        /// <summary>
        /// Value of the field, can be everthing
        /// </summary>
        private object value;

        /// <summary>
        /// Value of the field, can be everthing
        /// </summary>
        public object Value
        {
            get => value;

            set
            {
                this.value = value;
            }
        }
    }

    /// <summary>
    /// Named list type for plugins, adding no behaviour beyond List.
    /// </summary>
    [UsedByPlugins]
    public class UniqueFieldValues : List<UniqueFieldValue>
    {
    }
}

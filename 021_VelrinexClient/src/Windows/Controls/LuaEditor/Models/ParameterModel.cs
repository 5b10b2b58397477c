/*
 * Holds a parameter's type name and name as plain settable strings.
 */
using System;

namespace Velrinex.Client.Windows.Controls.LuaEditor.Models
{
    public class ParameterModel
    {
        private string type;
        private string name;

        public string Type
        {
            get => type;
            set
            {
                type = value;
            }
        }

        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }

        public override string ToString()
        {
            // With Type Int32 and Name count this gives "Int32 count".
            return $"{Type} {Name}";
        }
    }
}

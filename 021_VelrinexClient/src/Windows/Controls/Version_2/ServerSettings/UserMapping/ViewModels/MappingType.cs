/*
 * Origin of a user mapping: an existing mapping, an import, or a newly created mapping.
 */
using Velrinex.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels
{
    public enum MappingType
    {
        ExistingMapping,
        Import,
        NewMapping,
    }
}

/*
 * A list of JsonField entries with no members of its own.
 */
using System.Collections.Generic;

namespace Velrinex.Client.Common.Json
{
    public class JsonFields : List<JsonField>
    {
    }
}

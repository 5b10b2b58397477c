using System;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ServerCommunicator;

/// <summary>
/// The reply of GetServerData: last access under key A, session count under C, version under V.
/// </summary>
public class GetDataResult
{
    [JsonProperty("A")]
    public DateTime LastAccess { get; set; }
    
    [JsonProperty("C")]
    public int SessionCount { get; set; }
    
    [JsonProperty("V")]
    public string Version { get; set; }
}

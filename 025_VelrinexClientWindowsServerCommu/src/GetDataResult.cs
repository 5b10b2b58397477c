using System;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ServerCommunicator;

/// <summary>
/// The date goes under key A, and Title goes under key V.
/// </summary>
public class GetDataResult
{
    [JsonProperty("A")]
    public DateTime Timestamp { get; set; }
    
    [JsonProperty("C")]
    public int Count { get; set; }
    
    [JsonProperty("V")]
    public string Title { get; set; }
}

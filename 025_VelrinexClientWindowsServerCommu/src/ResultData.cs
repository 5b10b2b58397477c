using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ServerCommunicator;

/// <summary>
/// The reply of a DoMethod call: the data (base64), its length and whether more data follows.
/// </summary>
public class ResultData
{
    [JsonProperty("D")]
    public string Data { get; set; }
    
    [JsonProperty("E")]
    public bool ExistsMoreData { get; set; }
    
    [JsonProperty("L")]
    public int Length { get; set; }
    
    [JsonProperty("S")]
    public bool IsValid { get; set; }
}

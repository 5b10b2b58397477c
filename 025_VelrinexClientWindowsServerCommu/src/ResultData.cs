using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ServerCommunicator;

/// <summary>
/// The keys do not follow the property names. E holds Succeeded, and S holds IsValid.
/// </summary>
public class ResultData
{
    [JsonProperty("D")]
    public string Output { get; set; }
    
    [JsonProperty("E")]
    public bool Succeeded { get; set; }
    
    [JsonProperty("L")]
    public int ErrorCode { get; set; }
    
    [JsonProperty("S")]
    public bool IsValid { get; set; }
}

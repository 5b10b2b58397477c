using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ServerCommunicator;

/// <summary>
/// Single-letter JSON keys form the wire format, so property names can change but keys cannot.
/// </summary>
public class MethodParams
{
    [JsonProperty("M")]
    public string MethodName { get; set; }
    
    [JsonProperty("S")]
    public string SessionGuid { get; set; }
}

public class CompressMethodParams : MethodParams
{
    [JsonProperty("D")]
    public string CompressData { get; set; }
}

/// <summary>
/// Serializes all four keys, M, S, D and C, since it inherits from CompressMethodParams.
/// </summary>
public class StringMethodParams : CompressMethodParams
{
    [JsonProperty("C")]
    public bool Enabled { get; set; }
}

public class GetServerDataParams
{
    [JsonProperty("S")]
    public string SessionGuid { get; set; }
}

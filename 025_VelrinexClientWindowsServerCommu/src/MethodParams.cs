using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ServerCommunicator;

/// <summary>
/// Single-letter JSON keys form the wire format, so property names can change but keys cannot.
/// </summary>
public class MethodParams
{
    [JsonProperty("M")]
    public string Method { get; set; }
    
    [JsonProperty("S")]
    public string Source { get; set; }
}

public class CompressMethodParams : MethodParams
{
    [JsonProperty("D")]
    public string Payload { get; set; }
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
    public string ServerKey { get; set; }
}

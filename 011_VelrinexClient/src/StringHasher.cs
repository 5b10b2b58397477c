internal sealed class StringHasher
{
    internal static uint ComputeStringHash(string s)
    {
        // Null input yields 0.
        uint hash = default;

        if (s != null)
        {
            // NOTE: We can't use s.GetHashCode() to have a stable hash, so we're
            // using https://en.wikipedia.org/wiki/Fowler%E2%80%93Noll%E2%80%93Vo_hash_function#FNV_hash_parameters
            hash = 2166136261u;

            for (int i = 0; i < s.Length; i++)
            {
                // FNV-1a: XOR each UTF-16 char in, then multiply, wrapping modulo 2^32.
                hash = (s[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}

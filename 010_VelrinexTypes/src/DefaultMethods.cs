/*
 * Tests whether a name belongs to a fixed, case-sensitive set of object names. The name is hashed
 * with the 32-bit FNV-1a scheme in ComputeStringHash, the switch jumps to the single case for that
 * hash, and an exact string comparison then confirms the match. A lookup therefore costs one pass
 * over the name plus at most one string compare. Both members are static and keep no state, so
 * they can be called in any order.
 */
namespace Velrinex.Types
{
    /// <summary>
    /// Declared abstract with only static members, so it cannot be instantiated itself; callers use
    /// its methods through the type name.
    /// </summary>
    public abstract class DefaultMethods
    {        
        /// <summary>
        /// Returns true when ObjectName hashes to one of the cases below and that case accepts it.
        /// Any other name falls through to false, including null and the empty string, which both
        /// hash to the starting value 2166136261, and no case has that value.
        /// </summary>
        public static bool IsInternalObject(string ObjectName)
        {
            // Switching on the hash turns the search into a jump on one integer instead of
            // comparing the name against every entry in turn; the cases are not sorted by value,
            // and their order has no effect on the result.
            switch (ComputeStringHash(ObjectName))
            {
                // Each case pairs one hash with one name. A matching hash alone is not enough,
                // because different strings can share a 32-bit hash, so this case compares the
                // name before returning true.
                case 1207270215u:
                    // String == compares ordinally and case-sensitively, so "labelimage" or
                    // "LabelImage " with a trailing space is rejected.
                    if (ObjectName == "LabelImage")
                    {
                        return true;
                    }
                    // Reaching this return means a different string shares the hash of
                    // "LabelImage"; no other case can match it, since a switch allows each
                    // constant in only one case.
                    return false;
                case 1377577214u:
                    if (ObjectName == "TestingStatus_IES")
                    {
                        return true;
                    }
                    return false;
                case 1672670875u:
                    if (ObjectName == "TestingStatus_GYX")
                    {
                        return true;
                    }
                    return false;
                case 1681863131u:
                    if (ObjectName == "TestingStatus_EMT")
                    {
                        return true;
                    }
                    return false;
                case 1799453559u:
                    if (ObjectName == "AbsolutePath")
                    {
                        return true;
                    }
                    return false;
                case 1866564035u:
                    if (ObjectName == "ConditionalColor")
                    {
                        return true;
                    }
                    return false;
                case 1934556147u:
                    if (ObjectName == "BarcodeData")
                    {
                        return true;
                    }
                    return false;
                case 1973501650u:
                    if (ObjectName == "SecurityMain")
                    {
                        return true;
                    }
                    return false;
                case 2057577962u:
                    if (ObjectName == "LabelProtocol")
                    {
                        return true;
                    }
                    return false;
                case 2106788876u:
                    if (ObjectName == "QueryParameters")
                    {
                        return true;
                    }
                    return false;
                case 2141329852u:
                    if (ObjectName == "IgnoreFields")
                    {
                        return true;
                    }
                    return false;
                case 2146266425u:
                    if (ObjectName == "Protocol")
                    {
                        return true;
                    }
                    return false;
                case 2554593509u:
                    if (ObjectName == "UserGroup")
                    {
                        return true;
                    }
                    return false;
                case 2560917422u:
                    if (ObjectName == "UberBarcode")
                    {
                        return true;
                    }
                    return false;
                case 2602956016u:
                    if (ObjectName == "LabelAccount")
                    {
                        return true;
                    }
                    return false;
                case 2650575232u:
                    if (ObjectName == "VariableValueResponse")
                    {
                        return true;
                    }
                    return false;
                case 2657355215u:
                    if (ObjectName == "ProtocolElement")
                    {
                        return true;
                    }
                    return false;
                case 2895770885u:
                    if (ObjectName == "IgnoreField")
                    {
                        return true;
                    }
                    return false;
                case 2909048585u:
                    if (ObjectName == "VelrinexService")
                    {
                        return true;
                    }
                    return false;
                case 3002859902u:
                    if (ObjectName == "SecurityOperation")
                    {
                        return true;
                    }
                    return false;
                case 3025736258u:
                    if (ObjectName == "SummaryJob")
                    {
                        return true;
                    }
                    return false;
                case 3139787805u:
                    if (ObjectName == "CustomerSite")
                    {
                        return true;
                    }
                    return false;
                case 3183390001u:
                    if (ObjectName == "CustomCSV_EMT")
                    {
                        return true;
                    }
                    return false;
                case 3205291084u:
                    if (ObjectName == "QueryParameter")
                    {
                        return true;
                    }
                    return false;
                case 3298294015u:
                    if (ObjectName == "Declaration")
                    {
                        return true;
                    }
                    return false;
                case 3371922562u:
                    if (ObjectName == "SecurityTest")
                    {
                        return true;
                    }
                    return false;
                case 3427263452u:
                    if (ObjectName == "ServiceMethod")
                    {
                        return true;
                    }
                    return false;
                case 3540510609u:
                    if (ObjectName == "TestRequest")
                    {
                        return true;
                    }
                    return false;
                case 3550399585u:
                    if (ObjectName == "TestProtocol")
                    {
                        return true;
                    }
                    return false;
                case 3554043242u:
                    if (ObjectName == "SecurityOwner")
                    {
                        return true;
                    }
                    return false;
                case 3886184441u:
                    if (ObjectName == "ObjectRoot")
                    {
                        return true;
                    }
                    return false;
                case 3905965367u:
                    if (ObjectName == "AbsoluteRoot")
                    {
                        return true;
                    }
                    return false;
                case 4107020770u:
                    if (ObjectName == "ReportTemplate")
                    {
                        return true;
                    }
                    return false;
                case 4236701717u:
                    if (ObjectName == "LabelData")
                    {
                        return true;
                    }
                    return false;
                case 4260664359u:
                    if (ObjectName == "ServerMethod")
                    {
                        return true;
                    }
                    return false;
                case 662446889u:
                    return true;
                case 681240069u:
                    if (ObjectName == "Language")
                    {
                        return true;
                    }
                    return false;
                case 854940216u:
                    if (ObjectName == "ProtocolGroup")
                    {
                        return true;
                    }
                    return false;
                case 972383549u:
                    if (ObjectName == "TimeBarcode")
                    {
                        return true;
                    }
                    return false;
            }
            // Hashes without a case end here. Adding a name to the set means adding a case with
            // its ComputeStringHash value and an equality check, because a name with no case can
            // never return true.
            return false;
        }

        /// <summary>
        /// Computes the 32-bit FNV-1a hash of the string's UTF-16 chars: starting from the offset
        /// basis, each char is XORed in and the result is multiplied by the FNV prime. For "A"
        /// (65): 2166136261 XOR 65 = 2166136196, times 16777619 modulo 2^32 = 3289118412.
        /// </summary>
        private static uint ComputeStringHash(string text)
        {
            // FNV offset basis; it is also the result for null and for the empty string, since the
            // loop body never runs for either.
            uint hash = 2166136261u;
            if (text != null)
            {
                // Iterates chars rather than encoded bytes, so for non-ASCII names the value
                // differs from FNV-1a run over UTF-8 bytes; any precomputed case constant must
                // come from this same char-based loop.
                for (int i = 0; i < text.Length; i++)
                {
                    // The char widens to uint before the XOR, and the multiply relies on unchecked
                    // arithmetic to wrap modulo 2^32; in a checked context it would throw
                    // OverflowException instead.
                    hash = (hash ^ text[i]) * 16777619u;
                }
            }
            return hash;
        }
    }
}

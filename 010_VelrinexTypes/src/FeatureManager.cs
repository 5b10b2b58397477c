using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Velrinex.Types
{
    /// <summary>
    /// Feature manager for various features in the system, primary use for feature switches in SOA-style.
    /// </summary>
    public class FeatureManager
    {
        /// <summary>
        /// Bit index is the integer value of a Features member; a set bit means the feature is
        /// supported.
        /// </summary>
        private readonly BitArray m_features;
        private readonly List<int> m_lockedFeatures;

        /// <summary>
        /// The vector is stored as given, not copied, so later changes to it by the caller show
        /// through here.
        /// </summary>
        /// <summary>
        /// No feature supported until the server's features are known.
        /// </summary>
        public FeatureManager() : this(new BitArray(0))
        {
        }

        public FeatureManager(BitArray featureVector)
        {
            m_features = featureVector;
            m_lockedFeatures = new List<int>();
        }

        /// <summary>
        /// Check if feature is supported for the current installation
        /// </summary>
        /// <param name="feature">Feature to be checked</param>
        /// <returns>True if feature is supported</returns>
        public bool IsSupported(Features feature)
        {
            return IsSupported((int)feature);
        }

        private bool IsSupported(int c)
        {
            // Indexes past the end of the vector read as unsupported rather than throwing, so
            // vectors of different lengths can be compared.
            if (m_features.Length <= c)
                return false;

            return m_features[c];
        }
        
        private bool IsLocked(int c)
        {
            return m_lockedFeatures.Contains(c);
        }

        public void LockFeatures(params Features[] featuresToLock)
        {
            LockFeatures(featuresToLock.Select(m => (int)m).ToArray());
        }

        /// <summary>
        /// Duplicates are kept; locking only matters for compatibility checks and does not change
        /// IsSupported.
        /// </summary>
        public void LockFeatures(params int[] bitsToLock)
        {
            foreach (int o in bitsToLock)
                m_lockedFeatures.Add(o);
        }

        /// <summary>
        /// Return the bit string representation of the feature manager.
        /// </summary>
        /// <returns></returns>
        public string GetFeatureVectorString()
        {
            var sb = new StringBuilder();

            // Index 0 is written first, e.g. bits 0 and 2 set in a length-4 vector give "1010".
            for (int c = 0; c < m_features.Length; c++)
            {
                sb.Append(m_features[c] ? "1" : "0");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Return the collection of features that are locked
        /// </summary>
        /// <returns></returns>
        public int[] GetLockedFeatures()
        {
            return m_lockedFeatures.ToArray();
        }

        /// <summary>
        /// Build a new feature manager for its string representation
        /// </summary>
        /// <param name="stringOfBits"></param>
        /// <returns></returns>
        public static FeatureManager FromStringOfBits(string stringOfBits)
        {
            char[] bits = stringOfBits.ToCharArray();

            // Any character other than '1' becomes false, and an empty string gives an empty
            // vector that supports nothing.
            BitArray features = new BitArray(bits.Select(c => c == '1').ToArray());

            // Locked features are not part of the string, so the result has none locked.
            return new FeatureManager(features);
        }

        /// <summary>
        /// Check compatibility between a client and a server
        /// </summary>
        /// <param name="clientFeatures"></param>
        /// <param name="serverFeatures"></param>
        /// <returns></returns>
        public static FeatureCompatibility CheckCompatibility(FeatureManager clientFeatures, FeatureManager serverFeatures)
        {
            // The common vector is as long as the longer side; positions beyond the shorter side
            // end up false.
            int maxPosition = Math.Max(clientFeatures.m_features.Length, serverFeatures.m_features.Length);

            BitArray commonFeatures = new BitArray(maxPosition);

            // Step 1: Locked features on the server must be handled the same way on the client
            int i = 0;
            // Only server locks are checked; client locks matter only when the server has the same
            // bit locked and unsupported.
            while (i < serverFeatures.m_lockedFeatures.Count)
            {
                var currentBit = serverFeatures.m_lockedFeatures[i];

                var serverSupported = serverFeatures.IsSupported(currentBit);
                var clientSupported = clientFeatures.IsSupported(currentBit);
                var clientLocked = clientFeatures.IsLocked(currentBit);

                // A locked feature the server supports must be supported by the client; one the
                // server lacks must be unsupported or locked on the client.
                if (serverSupported)
                {
                    if (!clientSupported)
                        return new FeatureCompatibility() { CompatibilityMode = ClientServerFeatureCompatibility.NotCompatible };
                }
                else if (!clientLocked && clientSupported)
                {
                    return new FeatureCompatibility() { CompatibilityMode = ClientServerFeatureCompatibility.NotCompatible };
                }

                i++;
            }

            // Step 2: construct the feature manager of the features supported by both sides
            for (int c = 0; c < maxPosition; c++)
            {
                // Positions beyond either side's vector read as false through IsSupported.
                commonFeatures[c] = (clientFeatures.IsSupported(c) && serverFeatures.IsSupported(c));
            }

            // The returned manager has no locked features.
            return new FeatureCompatibility() { CompatibilityMode = ClientServerFeatureCompatibility.Compatible, FeatureManager = new FeatureManager(commonFeatures) };
        }
    }
}

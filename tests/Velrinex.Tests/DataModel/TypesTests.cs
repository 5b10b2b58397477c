/*
 * Tests for the shared types: the licence type list, the comparison and conjunction labels,
 * feature matching between client and server, compression and AES encryption round trips, lists
 * named from resources, and the database null and missing key helpers.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Velrinex.Types;
using Xunit;

namespace Velrinex.Tests.DataModel
{
    public class TypesTests
    {
        [Fact]
        public void LicenceTypesAreListedWithTheirRules()
        {
            var types = LicenseTypes.Instance().ToList();

            Assert.Equal(10, types.Count);
            var admin = types.Single(t => t.Code == "ADM");
            Assert.Equal(nameof(LicenseTypes.AdministrativeUser), admin.Name);
            Assert.Equal(LicenseTypes.AdministrativeUser, admin.Guid);
            Assert.True(admin.Administrator && admin.LicenseCountRelevant);
            Assert.Equal(9, admin.Level);
            // Sorting the codes makes the check independent of list order; exactly these three
            // types do not count against the licence.
            Assert.Equal(new[] { "API", "INT", "SYS" }, types.Where(t => !t.LicenseCountRelevant).Select(t => t.Code).OrderBy(c => c));
        }

        [Fact]
        public void ComparisonLabelsRoundTripAndUnknownLabelMeansEqual()
        {
            var converter = new TypeConverter();
            foreach (eFieldComparison c in Enum.GetValues<eFieldComparison>())
                Assert.Equal(c, converter.GetFieldComparison(converter.GetTextFieldComparison(c)));

            // Labels the converter does not recognise, here the lowercase "contains" and "or",
            // fall back to Equal and AND.
            Assert.Equal(eFieldComparison.Equal, converter.GetFieldComparison("contains"));
            Assert.Equal(eFieldConjunction.AND, converter.GetFieldConjunction("or"));
        }

        [Fact]
        public void FeatureCompatibilityFollowsServerLocks()
        {
            var server = FeatureManager.FromStringOfBits("1101");
            server.LockFeatures(1);

            // The expected common vector "11000" keeps only the bits both "11100" and "1101" set;
            // the client keeps the second bit, which the server locked.
            var common = FeatureManager.CheckCompatibility(FeatureManager.FromStringOfBits("11100"), server);
            Assert.Equal(ClientServerFeatureCompatibility.Compatible, common.CompatibilityMode);
            Assert.Equal("11000", common.FeatureManager.GetFeatureVectorString());

            // This client clears the locked second bit, so the two sides cannot work together.
            var missing = FeatureManager.CheckCompatibility(FeatureManager.FromStringOfBits("1011"), server);
            Assert.Equal(ClientServerFeatureCompatibility.NotCompatible, missing.CompatibilityMode);
        }

        [Fact]
        public void CompressedAndEncryptedTextComesBackWhole()
        {
            // Six characters repeated 20000 times give 120000 characters, including non-ASCII
            // ones, so both round trips cover long, multi-byte text.
            var text = string.Concat(Enumerable.Repeat("Grüße ", 20000));

            Assert.Equal(text, CompressMethods.Decompress(CompressMethods.Compress(text)));
            var cipher = AESEncryption.Encrypt(text, "secret");
            Assert.Equal(text, AESEncryption.Decrypt(cipher, "secret"));
            // A different password must fail decryption, not return wrong text.
            Assert.Throws<CryptographicException>(() => AESEncryption.Decrypt(cipher, "wrong"));
        }

        [Fact]
        public void ListsTakeTheirNamesFromTheResources()
        {
            Assert.Equal(new[] { "Net", "Gross" }, cBAS_PriceTypes.Items.Select(p => p.Name));
        }

        [Fact]
        public void ScriptAssemblyStatesCarryTheirCodes()
        {
            Assert.Equal(cDEV_LuaAssemblyStates.A, cDEV_LuaAssemblyStates.Items.Single(s => s.Code == "A").GUID);
        }

        [Fact]
        public void DatabaseNullAndUnknownKeysAreRecognised()
        {
            Assert.True(DBNull.Value.IsDbNull());
            // An empty string is not taken as database null.
            Assert.False("".IsDbNull());
            Assert.Equal(0, VelrinexConvert.ToInt32((object)DBNull.Value));
            var ex = Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => new SafeDictionary<string, int>()["x"]);
            // The message names the missing key.
            Assert.Equal("Key x not found", ex.Message);
        }
    }
}

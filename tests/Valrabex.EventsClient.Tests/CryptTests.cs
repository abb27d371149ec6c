/*
 * Checks Crypt's hashing against fixed expected digests and its signing of ApiRequest objects. The
 * hash tests pin the lowercase hex output, salting and the fallback for an unknown type. The
 * signing test shows that a signature set by ApiSetHash verifies, and stops verifying once Data
 * changes.
 */
namespace Valrabex.EventsClient.Tests
{
    using Xunit;

    public class CryptTests
    {
        [Fact]
        public void GetHash_GivesKnownDigestAsLowercaseHex()
        {
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Crypt.GetHash("abc", Crypt.HashType.SHA256));
            Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f", Crypt.GetHash("abc", Crypt.HashType.SHA512));
        }

        [Fact]
        public void GetHash_AppendsSaltAndRejectsUnknownType()
        {
            // A salted hash must equal the unsalted hash of the text followed by this literal, so
            // this test breaks if Crypt's salt changes.
            Assert.Equal(Crypt.GetHash("abcYOUR_SALT_HERE", Crypt.HashType.SHA512), Crypt.GetHash("abc", Crypt.HashType.SHA512, true));
            // An undefined enum value gives this text back instead of throwing.
            Assert.Equal("Invalid Hash Type", Crypt.GetHash("abc", (Crypt.HashType)99));
        }

        [Fact]
        public void CheckHash_IgnoresCaseAndRefusesOtherText()
        {
            string hash = Crypt.GetHash("abc", Crypt.HashType.SHA256, true);

            Assert.True(Crypt.CheckHash("abc", hash.ToUpper(), Crypt.HashType.SHA256, true));
            Assert.False(Crypt.CheckHash("abd", hash, Crypt.HashType.SHA256, true));
        }

        [Fact]
        public void ApiCheckHash_AcceptsSignedRequestAndRefusesChangedData()
        {
            var request = new ApiRequest() { ApiKey = "key", Method = "PostEvent", Data = "{}" };
            Crypt.ApiSetHash(request);
            string hash = request.CheckHash;

            Assert.True(Crypt.ApiCheckHash(request));

            // Restores the signature taken after signing, so Data is the only difference from the
            // accepted request.
            request.CheckHash = hash;
            request.Data = "{\"changed\":true}";
            Assert.False(Crypt.ApiCheckHash(request));
        }
    }
}

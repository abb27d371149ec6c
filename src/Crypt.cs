/*
 * Turns UTF-8 text into lowercase hex SHA-256 or SHA-512 digests, optionally appending a fixed
 * salt first, and uses them to sign and verify ApiRequest objects. ApiSetHash clears CheckHash,
 * serializes the request to JSON and stores the salted SHA-512 of that JSON back into CheckHash.
 * ApiCheckHash clears CheckHash the same way, rehashes and compares case-insensitively, so both
 * sides must serialize identical property values in the same order.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Valrabex.EventsClient
{
    // https://docs.microsoft.com/en-us/dotnet/standard/security/cryptography-model

    internal class Crypt
    {
        public enum HashType
        {
            SHA256,
            SHA512
        }

        /// <summary>
        /// Appended to the text when salt is true, so signer and checker must share this exact
        /// value.
        /// </summary>
        const string constSalt = "YOUR_SALT_HERE";

        /// <summary>
        /// An unrecognised hashType returns the text "Invalid Hash Type" instead of a digest.
        /// </summary>
        public static string GetHash(string text, HashType hashType, bool salt = false)
        {
            try
            {
                if (salt) 
                {
                    text += constSalt;
                }

                string result;

                switch (hashType)
                {
                    case HashType.SHA256: 
                        result = GetSHA256(text);
                        break;
                    case HashType.SHA512:
                        result = GetSHA512(text);
                        break;
                    default: 
                        result = "Invalid Hash Type";
                        break;
                }

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool CheckHash(string original, string hashString, HashType hashType, bool salt = false)
        {
            try
            {
                // Both sides are lowercased, so an uppercase hex digest still matches; a null
                // hashString throws.
                return (GetHash(original, hashType, salt).ToLower() == hashString.ToLower());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool ApiCheckHash(ApiRequest request)
        {
            try
            {
                string originalHash = request.CheckHash;

                // This reproduces the state ApiSetHash hashed; the caller's request keeps
                // CheckHash empty after the call returns.
                request.CheckHash = "";
                var hash = GetHash(JsonConvert.SerializeObject(request), HashType.SHA512, true);

                return (hash.ToLower() == originalHash.ToLower());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool ApiSetHash(ApiRequest request)
        {
            try
            {
                // Must be cleared before serializing so the digest never covers an earlier digest.
                request.CheckHash = "";
                var json = JsonConvert.SerializeObject(request);

                // SHA-512 yields 64 bytes, stored as 128 hex characters.
                request.CheckHash = GetHash(json, HashType.SHA512, true);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Inner Methods

        private static string GetSHA256(string text)
        {
            try
            {
                byte[] message = new UTF8Encoding().GetBytes(text);

                SHA256Managed sha256 = new SHA256Managed();
                string hex = "";

                byte[] hashValue = sha256.ComputeHash(message);

                // Each byte becomes two lowercase hex digits, e.g. 10 gives "0a", so SHA-256
                // yields 64 characters.
                foreach (byte x in hashValue)
                {
                    hex += string.Format("{0:x2}", x);
                }

                return hex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static string GetSHA512(string text)
        {
            try
            {
                byte[] message = new UTF8Encoding().GetBytes(text);

                SHA512Managed sha512 = new SHA512Managed();
                string hex = "";

                byte[] hashValue = sha512.ComputeHash(message);

                foreach (byte x in hashValue)
                {
                    hex += string.Format("{0:x2}", x);
                }

                return hex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}

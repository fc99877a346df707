using Android.Support.V4.Hardware.Fingerprint;

namespace QuasaDex.Security.Droid.Encryption
{
    /// <summary>
    /// Used for client-side encryption / decryption of information using user fingerprint sign in.
    /// </summary>
    public interface INMFingerprintKeystoreService
    {
        void CreateKey();

        FingerprintManagerCompat.CryptoObject CreateCryptoObjectForAuthenticatingEncryption();

        /// <summary>
        /// Decryption needs the initialization vector from the earlier encryption, so it must be
        /// kept with the ciphertext.
        /// </summary>
        FingerprintManagerCompat.CryptoObject CreateCryptoObjectForAuthenticatingDecryption(byte[] initializationVector);

        NMEncryptedData Encrypt(FingerprintManagerCompat.CryptoObject cryptoObject, string input);

        string Decrypt(FingerprintManagerCompat.CryptoObject cryptoObject, byte[] input);
    }
}

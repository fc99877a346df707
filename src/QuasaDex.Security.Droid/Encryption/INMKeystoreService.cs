namespace QuasaDex.Security.Droid.Encryption
{
    /// <summary>
    /// Used for client-side encryption / decryption of information based on keys generated on the device.
    /// </summary>
    public interface INMKeystoreService
    {
        void InitializeKeys();

        NMEncryptedData Encrypt(string input);

        /// <summary>
        /// Takes the whole NMEncryptedData returned by Encrypt, not raw bytes.
        /// </summary>
        string Decrypt(NMEncryptedData input);
    }
}

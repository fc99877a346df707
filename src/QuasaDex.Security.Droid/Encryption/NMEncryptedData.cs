using System;

namespace QuasaDex.Security.Droid.Encryption
{
    /// <summary>
    /// Encrypted bytes with the initialization vector they were encrypted with (null where the cipher uses none).
    /// </summary>
    public class NMEncryptedData
    {
        /// <summary>
        /// The arrays are kept as given. Callers changing them later also change this object.
        /// </summary>
        public NMEncryptedData(byte[] data, byte[] initializationVector)
        {
            Data = data;
            InitializationVector = initializationVector;
        }

        public byte[] Data { get; }

        public byte[] InitializationVector { get; }
    }

    /// <summary>
    /// A keystore operation failed.
    /// </summary>
    public class NMKeystoreException : Exception
    {
        public NMKeystoreException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The keystore's key can no longer be used (e.g. it was invalidated); the keys must be initialized anew.
    /// </summary>
    public class NMKeyNotValidException : NMKeystoreException
    {
        /// <summary>
        /// Derives from NMKeystoreException, so catch this type first to handle it separately.
        /// </summary>
        public NMKeyNotValidException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

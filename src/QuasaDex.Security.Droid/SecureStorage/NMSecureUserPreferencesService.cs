/*
 * Stores string preferences encrypted through the keystore service when one is registered, and
 * uses plain preferences otherwise. Each value is kept as Base64 ciphertext under key + "Data"
 * and, when the cipher produced one, its IV under key + "Iv"; every such name is tracked in a
 * persisted list. When the keystore reports invalid keys, all tracked entries are wiped, keys are
 * re-created and the operation is retried once. If that fails, the service switches to unencrypted
 * storage for the rest of its life. A lock guards paired reads and writes of the data and IV
 * entries and the tracked list.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Misc.Core.Logging;
using QuasaDex.Security.Core.SecureStorage;
using QuasaDex.Security.Droid.Encryption;

namespace QuasaDex.Security.Droid.SecureStorage
{
    public class NMSecureUserPreferencesService : AbstractNMSecureUserPreferencesService
    {
        private const string LogTag = "NMSecureUserPreferencesService";

        /// <summary>
        /// Names the preference that holds the list of encrypted entry names, so they can all be
        /// removed when keys are reset.
        /// </summary>
        private const string EncryptedKeysStoredKey = "EncryptedKeysStoredKey";
        private const string DataPostfix = "Data";
        private const string InitializationVectorPostfix = "Iv";

        private readonly INMUserPreferencesService _userPreferencesService;
        private readonly INMKeystoreService _keystoreService;

        private readonly object _userPreferencesLock = new object();
        private bool _isDataEncrypted;
        /// <summary>
        /// In-memory copy of that list, loaded once here and written back in full on each change.
        /// </summary>
        private IList<string> _securelyStoredKeys;

        public NMSecureUserPreferencesService(INMUserPreferencesService userPreferencesService)
        {
            _userPreferencesService = userPreferencesService;

            _securelyStoredKeys = _userPreferencesService.GetList(EncryptedKeysStoredKey, new List<string>());

            // Encryption is chosen once, here; afterwards only the reset handlers below can change
            // it, and only to off.
            if (Mvx.TryResolve(out INMKeystoreService keystoreService))
            {
                _keystoreService = keystoreService;
                _isDataEncrypted = true;
            }
            else
            {
                Mvx.Error("Cannot instantiate Android Keystore Service. Switching back to unencrypted SharedPreferences");
                _isDataEncrypted = false;
            }
        }

        public override string GetString(string key)
        {
            if (!_isDataEncrypted)
            {
                return _userPreferencesService.GetString(key);
            }

            string dataValue;
            string ivValue;

            lock (_userPreferencesLock)
            {
                // Example: key "pin" reads "pinData" and "pinIv". Both reads happen under one
                // lock, so a write or remove cannot run between them.
                dataValue = _userPreferencesService.GetString(key + DataPostfix);
                ivValue = _userPreferencesService.GetString(key + InitializationVectorPostfix);
            }

            if (dataValue != null)
            {
                // A missing IV entry leaves iv null, as for a cipher that produced no IV on write.
                byte[] iv = null;

                if (ivValue != null)
                {
                    iv = Convert.FromBase64String(ivValue);
                }

                var encryptedData = new NMEncryptedData(Convert.FromBase64String(dataValue), iv);

                try
                {
                    return _keystoreService.Decrypt(encryptedData);
                }
                catch (NMKeyNotValidException exception)
                {
                    Mvx.Error("Decryption keys are not valid. Clearing and reseting keys. Exception: {0}", exception);

                    // Every tracked entry is removed, including the values of other keys, because
                    // the keys are about to be re-created.
                    ClearSecurelyStoredKeys();

                    try
                    {
                        _keystoreService.InitializeKeys();
                        return _keystoreService.Decrypt(encryptedData);
                    }
                    catch (NMKeystoreException keystoreException)
                    {
                        Mvx.Error("Error during initialization of KeyStore keys. Exception: {0}", keystoreException);

                        // From here on, reads and writes use plain preferences; this read returns
                        // null.
                        _isDataEncrypted = false;
                        return null;
                    }
                }
                catch (Exception exception)
                {
                    NMLog.Log(LogTag, "Exception when trying to decrypt data for key '{0}': {1}", key, exception);
                    // Any other failure returns null and leaves encryption on.
                    return null;
                }
            }

            return null;
        }

        public override void PutString(string key, string value)
        {
            if (!_isDataEncrypted)
            {
                _userPreferencesService.PutString(key, value);
            }
            else
            {
                // Only NMKeyNotValidException triggers a reset; other exceptions from encryption
                // propagate to the caller.
                try
                {
                    TryToPutString(key, value);
                }
                catch (NMKeyNotValidException exception)
                {
                    Mvx.Error("Keys not valid, reseting keystore keys and retrying to add values. {0}", exception);

                    ClearSecurelyStoredKeys();

                    try
                    {
                        _keystoreService.InitializeKeys();
                        TryToPutString(key, value);
                    }
                    catch (Exception keystoreException)
                    {
                        Mvx.Error("Exception during KeyStore key initialization. Exception: {0},", keystoreException);

                        _isDataEncrypted = false;
                        // The value is still saved, unencrypted, under the bare key.
                        _userPreferencesService.PutString(key, value);
                    }
                }
            }
        }

        public override void Remove(string key)
        {
            lock (_userPreferencesLock)
            {
                // The flag is checked inside the lock, so one removal uses one storage layout
                // throughout.
                if (!_isDataEncrypted)
                {
                    _userPreferencesService.Remove(key);
                }
                else
                {
                    var dataKey = key + DataPostfix;
                    var ivKey = key + InitializationVectorPostfix;

                    _userPreferencesService.Remove(dataKey);
                    _userPreferencesService.Remove(ivKey);

                    // Both names are untracked even if an entry was absent;
                    // RemoveSecurelyStoredKey ignores names that are not in the list.
                    RemoveSecurelyStoredKey(dataKey);
                    RemoveSecurelyStoredKey(ivKey);
                }
            }
        }

        private void TryToPutString(string key, string value)
        {
            // Encryption runs outside the lock; only the preference writes are serialized.
            var encryptedValue = _keystoreService.Encrypt(value);

            lock (_userPreferencesLock)
            {
                var dataKey = key + DataPostfix;
                _userPreferencesService.PutString(dataKey, Convert.ToBase64String(encryptedValue.Data));
                AddSecurelyStoredKey(dataKey);

                if (encryptedValue.InitializationVector != null)
                {
                    var ivKey = key + InitializationVectorPostfix;
                    _userPreferencesService.PutString(ivKey, Convert.ToBase64String(encryptedValue.InitializationVector));
                    AddSecurelyStoredKey(ivKey);
                }
            }
        }

        private void AddSecurelyStoredKey(string key)
        {
            // The list is written back only when it changes, so saving the same key again does not
            // rewrite it. Callers hold the lock.
            if (!_securelyStoredKeys.Contains(key))
            {
                _securelyStoredKeys.Add(key);
                _userPreferencesService.PutList(EncryptedKeysStoredKey, _securelyStoredKeys);
            }
        }

        private void RemoveSecurelyStoredKey(string key)
        {
            if (_securelyStoredKeys.Contains(key))
            {
                _securelyStoredKeys.Remove(key);
                _userPreferencesService.PutList(EncryptedKeysStoredKey, _securelyStoredKeys);
            }
        }

        private void ClearSecurelyStoredKeys()
        {
            lock (_userPreferencesLock)
            {
                foreach (var securelyStoredKey in _securelyStoredKeys)
                {
                    _userPreferencesService.Remove(securelyStoredKey);
                }

                // Removes the persisted list; the in-memory list is emptied next so the two stay
                // in step.
                _userPreferencesService.Remove(EncryptedKeysStoredKey);
                _securelyStoredKeys.Clear();
            }
        }
    }
}

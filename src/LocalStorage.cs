/*
 * Provides a singleton key-value store on top of PlayerPrefs and adds longs, dates and byte arrays
 * by saving them as strings. The constructor builds a Rijndael cipher, loads or creates a stored
 * IV, and reloads a JSON list of tracked keys. The delete methods keep that list and its stored
 * copy in step.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

//---------------------------------------------------------

public class LocalStorage : Singleton<LocalStorage>
{
    public const string DEFAULT_HASH_KEY = "YOUR_KEY";

    private RijndaelManaged myRijndael;

    private LocalStorageTrackedKeys lsTrackedKeys;

    private UTF32Encoding encoding = new UTF32Encoding ();
    private string hashKey = DEFAULT_HASH_KEY;

    //---------------------------------------------------------

    public LocalStorage ()
    {
        //prepare rijndael cipher
        myRijndael = new RijndaelManaged ();
        // UTF-32 gives four bytes per character, so an eight-character key becomes 32 bytes (256
        // bits). The key must be 4, 6 or 8 characters to reach a length Rijndael accepts.
        myRijndael.Key = encoding.GetBytes (hashKey);

        //load initializing vector
        string strLoc = PlayerPrefs.GetString ("localStorageSalt");
        // Once saved, the IV is reused in every later session. A fresh random one is made only
        // when this entry is missing.
        if (string.IsNullOrEmpty (strLoc))
        {
            myRijndael.GenerateIV ();
            PlayerPrefs.SetString ("localStorageSalt", StringUtil.EncodeTo64 (myRijndael.IV));
        }
        else
        {
            myRijndael.IV = StringUtil.DecodeFrom64ToByteArray (strLoc);
        }

        string trackedKeys = PlayerPrefs.GetString ("trackedKeys");
        // Without a saved list, lsTrackedKeys stays null, so every method that touches it checks
        // for null first.
        if (!string.IsNullOrEmpty (trackedKeys))
        {
            lsTrackedKeys = JsonUtility.FromJson<LocalStorageTrackedKeys> (trackedKeys);
        }
    }

    public void SetHashKey (string keyVal)
    {
    }

    public void ChangeHashKey (string keyVal)
    {
    }

    /// <summary>
    /// Empties the loaded list and removes its stored copy; the tracked keys themselves stay in
    /// PlayerPrefs.
    /// </summary>
    public void ClearTrackedKeyList ()
    {
        if (lsTrackedKeys != null)
            lsTrackedKeys.trackedKeys.Clear ();
        PlayerPrefs.DeleteKey ("trackedKeys");
    }

    /// <summary>
    /// Reads the same unencrypted entry as GetString, so values from either pair can be mixed.
    /// </summary>
    public string GetStringSecure (string key, string defVal = null)
    {
        return GetString (key, defVal);
    }

    public void SetStringSecure (string key, string val)
    {
        SetString (key, val);
    }

    public string GetString (string key, string defVal = null)
    {
        string val = PlayerPrefs.GetString (key, defVal);
        return val;
    }

    public void SetString (string key, string val)
    {
        PlayerPrefs.SetString (key, val);
    }

    public int GetInt (string key, int defValue)
    {
        int val = PlayerPrefs.GetInt (key, defValue);
        return val;
    }

    public void SetInt (string key, int val)
    {
        PlayerPrefs.SetInt (key, val);
    }

    /// <summary>
    /// PlayerPrefs only holds 32-bit ints, so a long is kept as a decimal string, for example
    /// "5000000000".
    /// </summary>
    public long GetLong (string key, long defValue)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Text that is not a decimal number makes Convert.ToInt64 throw a FormatException.
            return Convert.ToInt64(PlayerPrefs.GetString (key));
        }

        return defValue;
    }

    public void SetLong (string key, long val)
    {
        PlayerPrefs.SetString (key, Convert.ToString(val));
    }

    public DateTime GetDate (string key, DateTime defValue)
    {
        // Dates are stored as Ticks, so they keep 100-nanosecond precision but always come back
        // with DateTimeKind.Unspecified.
        var date = new DateTime (GetLong (key, defValue.Ticks));
        return date;
    }

    public void SetDate (string key, DateTime date)
    {
        SetLong (key, date.Ticks);
    }

    public float GetFloat (string key, float defValue)
    {
        float val = PlayerPrefs.GetFloat (key, defValue);
        return val;
    }

    public void SetFloat (string key, float val)
    {
        PlayerPrefs.SetFloat (key, val);
    }

    public byte[] GetByteArray (string key, byte[] defValue)
    {
        string strVal = PlayerPrefs.GetString (key, string.Empty);
        // A missing key and a stored empty string both return defValue.
        if (strVal == string.Empty)
            return defValue;
        var val = StringUtil.DecodeFrom64ToByteArray (strVal);
        return val;
    }

    public void SetByteArray (string key, byte[] val)
    {
        PlayerPrefs.SetString (key, StringUtil.EncodeTo64 (val));
    }

    public void DeleteAll ()
    {
        Debug.Log ("WARNING. PLAYERPREFS IS BEING REMOVED ---------");
        // PlayerPrefs.DeleteAll does not touch the loaded list, so without clearing it a later
        // DeleteKey would write stale entries back. The saved IV is removed too, so the next
        // construction makes a new one.
        ClearTrackedKeyList ();PlayerPrefs.DeleteAll();
    }

    public void DeleteKey (string key)
    {
        PlayerPrefs.DeleteKey (key);
        if (lsTrackedKeys != null)
        { 
            // The JSON copy is rewritten only when the key was tracked.
            if (lsTrackedKeys.trackedKeys.Contains (key))
            {
                lsTrackedKeys.trackedKeys.Remove (key);
                string trackedKeysJson = JsonUtility.ToJson (lsTrackedKeys);
                PlayerPrefs.SetString ("trackedKeys", trackedKeysJson);
            } 
        }
    }

    public bool HasKey (string key)
    {
        bool hasKey = PlayerPrefs.HasKey (key);
        return hasKey;
    }

    //Call to persist changes immediately to disk. Should be called when application is going to be terminated or paused.
    public void Save ()
    {
        PlayerPrefs.Save ();
    }

    //----------------------- encryption

    private byte[] EncryptStringToBytes (string plainText, byte[] Key, byte[] IV)
    {
        if (plainText == null || plainText.Length <= 0)
        {
            throw new ArgumentNullException ("plainText");
        }
        if (Key == null || Key.Length <= 0)
        {
            throw new ArgumentNullException ("Key");
        }
        if (IV == null || IV.Length <= 0)
        {
            throw new ArgumentNullException ("IV");
        }
        byte[] encrypted;

        using (RijndaelManaged rijAlg = new RijndaelManaged ())
        {
            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // The default CBC mode with PKCS7 padding rounds the output up to the next 16 bytes,
            // so 5 bytes of text give 16 and 16 give 32.
            ICryptoTransform encryptor = rijAlg.CreateEncryptor (rijAlg.Key, rijAlg.IV);

            using (MemoryStream msEncrypt = new MemoryStream ())
            {
                using (CryptoStream csEncrypt = new CryptoStream (msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter (csEncrypt))
                    {
                        swEncrypt.Write (plainText);
                    }
                    // This runs after the StreamWriter is disposed, which closes the CryptoStream
                    // and writes the final padded block; reading any earlier would lose that
                    // block.
                    encrypted = msEncrypt.ToArray ();
                }
            }
        }

        return encrypted;
    }

    private string DecryptStringFromBytes (byte[] cipherText, byte[] Key, byte[] IV)
    {
        if (cipherText == null || cipherText.Length <= 0)
        {
            throw new ArgumentNullException ("cipherText");
        }
        if (Key == null || Key.Length <= 0)
        {
            throw new ArgumentNullException ("Key");
        }
        if (IV == null || IV.Length <= 0)
        {
            throw new ArgumentNullException ("IV");
        }

        string plaintext = null;

        using (RijndaelManaged rijAlg = new RijndaelManaged ())
        {
            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // Decryption needs the same key and IV that encrypted the data; a different key
            // usually fails the padding check and throws CryptographicException.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor (rijAlg.Key, rijAlg.IV);

            using (MemoryStream msDecrypt = new MemoryStream (cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream (msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader (csDecrypt))
                    {
                        // Read the decrypted bytes from the decrypting stream
                        // and place them in a string.
                        plaintext = srDecrypt.ReadToEnd ();
                    }
                }
            }
        }

        return plaintext;
    }
}

/// <summary>
/// JsonUtility can round-trip this type as the stored trackedKeys JSON, and new instances start
/// with an empty list rather than null.
/// </summary>
[Serializable]
public class LocalStorageTrackedKeys
{
    public List<string> trackedKeys;

    public LocalStorageTrackedKeys ()
    {
        trackedKeys = new List<string> ();
    }
}

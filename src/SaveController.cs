/*
 * Persists values in PlayerPrefs. Each value is binary-serialized and stored as Base64 text under
 * its key, and Load reverses those steps.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveController : ISaveCommand
{
    public void Save<T>(string key, T value)
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            binaryFormatter.Serialize(memoryStream, value);
            // Converted to Base64 because PlayerPrefs stores strings, not raw bytes.
            string encoded = Convert.ToBase64String(memoryStream.ToArray());
            PlayerPrefs.SetString(key, encoded);
        }
        finally
        {
            memoryStream.Close();
        }
    }

    /// <summary>
    /// Returns false, with value set to its default, when the key is absent. A present key holding
    /// bad Base64 or a different type throws instead of returning false.
    /// </summary>
    public bool Load<T>(string key, out T value)
    {
        value = default(T);
        bool result;
        if (PlayerPrefs.HasKey(key))
        {
            string encoded = PlayerPrefs.GetString(key);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            byte[] buffer = Convert.FromBase64String(encoded);
            MemoryStream memoryStream = new MemoryStream(buffer);
            try
            {
                value = (T)binaryFormatter.Deserialize(memoryStream);
                result = true;
            }
            finally
            {
                memoryStream.Close();
            }
        }
        else
        {
            result = false;
        }
        return result;
    }
}

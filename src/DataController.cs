/*
 * Loads and saves JSON documents by file name through one lazily created instance whose dictionary
 * caches each CVJson. Reads come from the app's persistent data folder or from Resources and can
 * be decrypted. Writes always go to the persistent folder, encrypted. saveJsonToFile updates the
 * cache first and then writes at once, or hands the file to ServerTime.afterSaveFile if the name
 * was registered with setDelaySaveFile.
 */
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

public class DataController
{
    Dictionary<string, CVJson> _cachedData;

    public DataController()
    {
    }

    static DataController _instance = null;
    /// <summary>
    /// Every static method goes through here, and init must run before _cachedData is used, so an
    /// object made with only the public constructor has no cache.
    /// </summary>
    public static DataController getInstance()
    {
        if (_instance == null)
        {
            _instance = new DataController();
            _instance.init();
        }

        return _instance;
    }
    void init()
    {
        _cachedData = new Dictionary<string, CVJson>();
    }

    HashSet<string> _delaySaveFiles = new HashSet<string>();

    /// <summary>
    /// Registered names are written lazily by saveJsonToFile; registering a name twice has no
    /// further effect.
    /// </summary>
    public static void setDelaySaveFile(string tFilename)
    {
        getInstance()._delaySaveFiles.Add(tFilename);
    }

    public static CVJson loadFileToJson(string tFilename, bool tIsUserFile = true, bool tUseCache = true, bool tIsEncrypted = true)
    {
        DataController uDataController = getInstance();

        // With tUseCache false the file is read again and the new result replaces the cache entry.
        if (tUseCache && uDataController._cachedData.ContainsKey(tFilename) == true)
        {
            return uDataController._cachedData[tFilename];
        }

        if (tIsUserFile == true)
        {
            string uFilePath = Application.persistentDataPath + "/" + tFilename;

            if (File.Exists(uFilePath) == true)
            {
                FileStream uFileStream = new FileStream(uFilePath, FileMode.Open, FileAccess.Read);
                StreamReader uStreamReader = new StreamReader(uFileStream);

                string uJsonString = uStreamReader.ReadToEnd();
                uStreamReader.Close();

                if (tIsEncrypted == true)
                {
                    uJsonString = decrypt(uJsonString, "YOUR_DATA_KEY");
                }

                CVJson uJson;
                // A decrypted body that is empty or the literal text null becomes a new empty
                // CVJson instead of being parsed.
                if (uJsonString == "null" || string.IsNullOrEmpty(uJsonString))
                {
                    uJson = new CVJson();
                }
                else
                {
                    uJson = CVJson.Parse(uJsonString);
                }

                uDataController._cachedData[tFilename] = uJson;
                uFileStream.Close();

                return uDataController._cachedData[tFilename];
            }
            else
            {
                // A missing user file is written directly as an empty dictionary, which also
                // caches it, so the recursive call returns that cache entry.
                saveJsonToFile(new CVJson(CVJsonType.kDictionary), tFilename, true);
                return loadFileToJson(tFilename, tIsUserFile, true);
            }
        }
        else
        {
            // Non-user files are assets loaded from Resources by this name, and nothing is written
            // back for them.
            string uText = Resources.Load<TextAsset>(tFilename).text;

            if (tIsEncrypted == true)
            {
                uText = decrypt(uText, "YOUR_DATA_KEY");
            }

            CVJson uJson = CVJson.Parse(uText);
            uDataController._cachedData[tFilename] = uJson;

            return uJson;
        }
    }

    public static string decrypt(string tData, string tKey = "YOUR_DATA_KEY")
    {
        byte[] uByteData = Convert.FromBase64String(tData);

        MD5 uMd5CryptoService = new MD5CryptoServiceProvider();
        // MD5 turns any key string into 16 bytes, a length TripleDES accepts as a key; encrypt
        // derives the key the same way, and the two must stay matched for stored files to load.
        byte[] uByteKeys = uMd5CryptoService.ComputeHash(Encoding.UTF8.GetBytes(tKey));

        TripleDES uTripleDes = new TripleDESCryptoServiceProvider();
        uTripleDes.Key = uByteKeys;
        uTripleDes.Mode = CipherMode.ECB;

        ICryptoTransform uCryptoTransform = uTripleDes.CreateDecryptor();

        // Input must be Base64 produced by encrypt with the same key, otherwise the Base64
        // decoding or the final block transform throws.
        byte[] uResult = uCryptoTransform.TransformFinalBlock(uByteData, 0, uByteData.Length);
        return Encoding.UTF8.GetString(uResult);
    }

    public static void saveJsonToFile(CVJson tJson, string tFilename, bool tIsDirect = false)
    {
        DataController uDataController = getInstance();

        if (uDataController._cachedData.ContainsKey(tFilename))
        {
            uDataController._cachedData[tFilename] = tJson;
        }
        else
        {
            uDataController._cachedData.Add(tFilename, tJson);
        }

        // tIsDirect forces an immediate write even for delayed files, which loadFileToJson relies
        // on when it creates a missing file.
        if (tIsDirect == true || uDataController._delaySaveFiles.Contains(tFilename) == false)
        {
            realSaveFile(tJson, tFilename);
        }
        else
        {
            ServerTime.afterSaveFile(tFilename);
        }
    }

    static void realSaveFile(CVJson tJson, string tFilename)
    {
        string uText = encrypt(tJson.ToJsonString(), "YOUR_DATA_KEY");

        // An encrypted result of two characters or fewer is not written, and any existing file
        // stays as it was.
        if (uText.Length <= 2)
        {
            return;
        }

        string uFilePath = Application.persistentDataPath + "/" + tFilename;

        // FileMode.Create truncates an existing file, so every save rewrites the whole document.
        FileStream uFileStream = new FileStream(uFilePath, FileMode.Create, FileAccess.ReadWrite);
        StreamWriter uStreamWriter = new StreamWriter(uFileStream);

        uStreamWriter.Write(uText);
        uStreamWriter.Flush();
        uStreamWriter.Close();
        uFileStream.Close();
    }

    public static string encrypt(string tData, string tKey = "YOUR_DATA_KEY")
    {
        byte[] uByteData = Encoding.UTF8.GetBytes(tData);

        MD5 uMd5CryptoService = new MD5CryptoServiceProvider();
        byte[] uByteKeys = uMd5CryptoService.ComputeHash(Encoding.UTF8.GetBytes(tKey));

        TripleDES uTripleDes = new TripleDESCryptoServiceProvider();
        uTripleDes.Key = uByteKeys;
        uTripleDes.Mode = CipherMode.ECB;

        ICryptoTransform uCryptoTransform = uTripleDes.CreateEncryptor();

        byte[] uResult = uCryptoTransform.TransformFinalBlock(uByteData, 0, uByteData.Length);
        return Convert.ToBase64String(uResult);
    }
}

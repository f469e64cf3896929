/*
 * Saves and loads objects as XML text passed through a character shift keyed by the device. Save
 * serializes to memory, shifts the text and overwrites the file; Load reads the file, shifts it
 * back and deserializes, so both sides must use the same type and key. deleteSaveGames removes a
 * file if it exists and logs any delete error instead of throwing.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Text.RegularExpressions;
 
public static class FileFunctions
{
    static Regex digitsOnly = new Regex(@"[^\d]");
    /// <summary>
    /// The key is the first two digits found in SystemInfo.deviceUniqueIdentifier, giving a value
    /// from 0 to 99.
    /// </summary>
    static int encryptionKey = int.Parse(digitsOnly.Replace(SystemInfo.deviceUniqueIdentifier, string.Empty).Substring(0, 2));

    public static void deleteSaveGames(string _FileLocation, string _FileName)
    {
        FileInfo _TheFile = new FileInfo(_FileLocation + "/" + _FileName);
        if (!_TheFile.Exists)
        {
            return;
        }
        try
        {
            _TheFile.Delete();
        }
        catch (System.Exception ex)
        {
            Debug.Log("Error deleting file: " + ex.Message);
        }
    }
 
    public static T Load<T>(string path) where T : class
    {
        if (!File.Exists(path))
        {
            Debug.LogWarning("File " + path + " does not exist!");
            // A missing file gives null instead of an exception.
            return null;
        }

        string pureFile;

        using (StreamReader sr = new StreamReader(path))
        {
            pureFile = EncryptDecrypt(sr.ReadToEnd(), encryptionKey, false);
        }

        MemoryStream stream = new MemoryStream();

        using (StreamWriter writer = new StreamWriter(stream) { AutoFlush = true })
        {
            // The decoded text goes back into a stream because XmlSerializer reads from one;
            // AutoFlush pushes it into the stream before Position is reset to 0.
            writer.WriteLine(pureFile);

            stream.Position = 0;

            var serializer = new XmlSerializer(typeof(T));
            return serializer.Deserialize(stream) as T;
        }
    }

    public static void Save<T>(string path, object value) where T : class
    {
        var serializer = new XmlSerializer(typeof(T));

        using (var stream = new MemoryStream())
        {
            serializer.Serialize(stream, value);

            stream.Flush();
            stream.Position = 0;

            string readerString = new StreamReader(stream).ReadToEnd();

            FileStream fileStream = new FileStream(path, FileMode.Create);
            StreamWriter sw = new StreamWriter(fileStream);
            sw.WriteLine(EncryptDecrypt(readerString, encryptionKey, true));
            sw.Close();
            fileStream.Close();
        }
    }
 
    public static string EncryptDecrypt(string input, int shift, bool encrypt = true)
    {
        if (!encrypt)
        {
            shift *= -1;
        }

        StringBuilder cipherText = new StringBuilder();

        for (int i = 0; i < input.Length; i++)
        {
            // Only characters 32 to 255 are shifted, as a ring of 224 values; line breaks, other
            // control characters and characters above 255 are copied unchanged.
            if (input[i] > 31 && input[i] < 256)
            {
                // The second +224 and % 224 turn C#'s negative remainder positive. Example with
                // shift 10: 250 becomes (260-32)%224 = 4, +32 = 36; decoding 36 with -10 gives -6,
                // +224 = 218, +32 = 250.
                cipherText.Append((char)((((((input[i] + shift) - 32) % 224) + 224) % 224) + 32));
                
            }
            else
            {
                cipherText.Append(input[i]);
            }
        }
        return cipherText.ToString();
    }
}

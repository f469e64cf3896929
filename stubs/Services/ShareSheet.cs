// Stand-in for the device's share sheet: writes the shared image and message to the Shared folder
// under persistentDataPath and prints where.
using System;
using System.IO;
using UnityEngine;

public static class ShareSheet
{
    public static void Share(byte[] png, string message)
    {
        string folder = Path.Combine(Application.persistentDataPath, "Shared");
        Directory.CreateDirectory(folder);
        string stem = Path.Combine(folder, "share-" + DateTime.Now.Ticks);
        File.WriteAllBytes(stem + ".png", png);
        File.WriteAllText(stem + ".txt", message);
        Console.WriteLine("Shared: " + stem + ".png");
    }
}

/*
 * Reads and writes whole text files whose location is Application.persistentDataPath with the
 * given path appended. Write creates any missing folders first and replaces an existing file.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Libraries
{
    /// <summary>
    /// Files under persistentDataPath; paths start with a separator, as SavePlayerRunningStatus does.
    /// </summary>
    public static class Storage
    {
        public static string SavePlayerRunningStatus = "/RunningStatus";

        public static void Write(string path, string data)
        {
            string fullPath = Application.persistentDataPath + path;
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllText(fullPath, data);
        }

        public static string Read(string path)
        {
            // File.ReadAllText throws if the file was never written, and nothing checks for that
            // first.
            return File.ReadAllText(Application.persistentDataPath + path);
        }
    }
}

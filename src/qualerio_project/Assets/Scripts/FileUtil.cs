/*
 * Overwrites a named file in the persistent data folder with the given text.
 */
using System.IO;
using UnityEngine;

public static class FileUtil
{
    public static void Wirte(string content, string fileName)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), content);
    }
}

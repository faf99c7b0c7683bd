using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// Copies the files that the app package (Application.dataPath, a zip) holds under assets/ into
/// Application.persistentDataPath, where the native tracker can open them as plain files.
/// </summary>
public class JarUnzipper : MonoBehaviour
{
    public void Unzip()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (ZipArchive package = ZipFile.OpenRead(Application.dataPath))
        {
            foreach (ZipArchiveEntry entry in package.Entries)
            {
                if (!entry.FullName.StartsWith("assets/") || entry.Name == string.Empty) continue;
                string target = Path.Combine(Application.persistentDataPath, entry.FullName.Substring("assets/".Length));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                entry.ExtractToFile(target, true);
            }
        }
    }
}

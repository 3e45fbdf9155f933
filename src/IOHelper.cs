using System.IO;

/// <summary>
/// File system helpers.
/// </summary>
public static class IOHelper
{
    /// <summary>
    /// Builds the absolute path "/part1/part2/..." and returns it when that folder exists, else
    /// null. For example ("data", "data", id, "files") gives "/data/data/id/files".
    /// </summary>
    public static string GetPersistentDataPath(params string[] pathParts)
    {
        string path = "/" + string.Join("/", pathParts);
        if (Directory.Exists(path))
        {
            return path;
        }
        return null;
    }
}

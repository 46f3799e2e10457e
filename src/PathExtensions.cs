/*
 * Builds a path named prefix_timestamp_file under root, creating root if needed and deleting any
 * file already at that path.
 */
using System;
using System.IO;

public static class PathExtensions {
    public static string CreateUniqueFilePath(this string root, string prefix, string file) {
        var now = DateTime.UtcNow;
        // Formats the UTC time as 17 zero-padded digits, running from the year down to the
        // millisecond.
        var uid = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond);
        if (!Directory.Exists(root))
            Directory.CreateDirectory(root);
        var path = Path.Combine(root, prefix + "_" + uid + "_" + file);
        if (File.Exists(path))
            File.Delete(path);
        return path;
    }
}

// Part of the brand library stand-ins (compiled into each of them): the one brand root that they
// all answer from. It is the folder named by the environment variable BRAND_ROOT, else "brand" one
// level above the program's folder. Layout: install/{Bin,Conf,Data,Lang,SkinIni,SkinImages},
// commondata/{Bin,Conf,Data,Data/Log,Data/Temp,Lang}, and brand.ini with the brand's values
// (id, lang, component, platform) as key=value lines.
using System;
using System.IO;

static class BrandRoot
{
    public static string Path
    {
        get
        {
            string root = Environment.GetEnvironmentVariable("BRAND_ROOT");
            if (String.IsNullOrEmpty(root))
                root = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')), "brand");
            return System.IO.Path.GetFullPath(root);
        }
    }

    /// <summary>A folder under the root, created when asked for.</summary>
    public static string Folder(params string[] parts)
    {
        string path = System.IO.Path.Combine(Path, System.IO.Path.Combine(parts));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>A value of brand.ini, or the fallback when the file or the key is missing.</summary>
    public static string Value(string key, string fallback)
    {
        string file = System.IO.Path.Combine(Path, "brand.ini");
        if (File.Exists(file))
            foreach (string line in File.ReadAllLines(file))
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && line.Substring(0, equals).Trim() == key)
                    return line.Substring(equals + 1).Trim();
            }
        return fallback;
    }
}

/*
 * Every save and load goes through GetFilePath, which joins the file name to the engine folder
 * chosen by SavePath, and then through whichever Serializer is set. A save and a later load only
 * meet the same file and format if SavePath and Serializer match between them.
 */
using System.IO;
using UnityEngine;

namespace SaveGameFree
{
    /// <summary>
    /// Saves and loads records by file name in the folder that SavePath names. A record saved as
    /// null is removed, so loading it again gives the type's default.
    /// </summary>
    public static class Saver
    {
        public static Formats Format = Formats.Binary;
        public static PathType SavePath = PathType.PersistentDataPath;
        public static ISerializer Serializer = new SaveGameBinarySerializer();

        //默认设置：二进制格式，保存在persistentDataPath
        public static void InitializeDefault()
        {
            Format = Formats.Binary;
            SavePath = PathType.PersistentDataPath;
            Serializer = new SaveGameBinarySerializer();
        }

        public static void Save(object obj, string fileName)
        {
            string filePath = GetFilePath(fileName);
            if (null == obj)
            {
                if (File.Exists(filePath)) File.Delete(filePath);
                return;
            }
            // A file name such as "rooms/a" gets its subfolder made first, because File.Create
            // throws when the folder is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            Serializer.Serialize(obj, filePath);
        }

        public static T Load<T>(string fileName)
        {
            string filePath = GetFilePath(fileName);
            if (!File.Exists(filePath))
            {
                // For the Save_ classes this default is null, which GameControl and LoadRoomInfo
                // treat as nothing saved.
                return default(T);
            }
            return Serializer.Deserialize<T>(filePath);
        }

        private static string GetFilePath(string fileName)
        {
            switch (SavePath)
            {
                case PathType.DataPath:
                    return Path.Combine(Application.dataPath, fileName);
                case PathType.StreamingAssetsPath:
                    return Path.Combine(Application.streamingAssetsPath, fileName);
                // PersistentDataPath and any other unlisted value land here.
                default:
                    return Path.Combine(Application.persistentDataPath, fileName);
            }
        }
    }
}

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SaveGameFree
{
    /// <summary>
    /// Formats.Binary: BinaryFormatter keeps private fields, which the Save_ records rely on.
    /// </summary>
    public class SaveGameBinarySerializer : ISerializer
    {
        public void Serialize(object obj, string filePath)
        {
            using (FileStream stream = File.Create(filePath))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }

        public T Deserialize<T>(string filePath)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}

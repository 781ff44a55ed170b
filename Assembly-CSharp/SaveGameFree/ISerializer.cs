/*
 * Contract that writes an object to a file path and reads back a T from one.
 */
namespace SaveGameFree
{
    public interface ISerializer
    {
        void Serialize(object obj, string filePath);
        T Deserialize<T>(string filePath);
    }
}

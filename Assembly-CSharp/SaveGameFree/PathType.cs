/*
 * Three Unity base-path options, numbered 0 to 2 in declaration order.
 */
namespace SaveGameFree
{
    public enum PathType
    {
        PersistentDataPath,
        DataPath,
        StreamingAssetsPath
    }
}

/*
 * Two format choices, Binary (0) and JSON (1), numbered implicitly in order.
 */
namespace SaveGameFree
{
    public enum Formats
    {
        Binary,
        JSON
    }
}

/*
 * Declares a generic read from one file path into a ref item, returning success.
 */
namespace Common.Storage.Basic
{
    public interface ILocalWriter
    {
        bool Read<T>(string path, ref T item);
    }
}

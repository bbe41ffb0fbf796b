/*
 * Declares generic write, read and delete of items addressed by folder and name, each returning
 * success.
 */
namespace Common.Storage
{
    public interface IServerWriter
    {
        bool Write<T>(string path, string name, T item);

        bool Read<T>(string path, string name, ref T item);

        bool Delete(string path, string name);
    }
}

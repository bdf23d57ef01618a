/*
 * String key-value storage with get, set and delete by key.
 */
namespace Garvotor.Platform.Security
{
    public interface ISecureStorage
    {
        string Get(string key);
        void Set(string key, string value);
        void Delete(string key);
    }
}

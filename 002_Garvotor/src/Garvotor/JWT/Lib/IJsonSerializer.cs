/*
 * JSON conversion seam: turns an object into a string and a string back into a typed object.
 */
namespace Garvotor.JWT.Lib
{
    public interface IJsonSerializer
    {
        string Serialize(object obj);
        T Deserialize<T>(string json);
    }
}

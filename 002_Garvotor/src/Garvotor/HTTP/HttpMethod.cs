/*
 * The four HTTP verbs available for requests.
 */
namespace Garvotor.HTTP
{
    public enum HttpMethod
    {
        Get,
        Delete,
        Post,
        Put
    };
}

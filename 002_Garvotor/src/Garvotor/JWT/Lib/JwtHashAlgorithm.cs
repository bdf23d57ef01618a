namespace Garvotor.JWT.Lib
{
    /// <summary>
    /// Supported hash algorithms for encoding. Default algorithm is HS256 when not specified.
    /// 
    /// Current supported algorithms are:
    /// 
    ///   HMAC: HS256, HS384, HS512
    /// </summary>
    public enum JwtHashAlgorithm
    {
        /// <summary>
        /// Values name HMAC with SHA-256, SHA-384 and SHA-512 respectively.
        /// </summary>
        HS256,
        HS384,
        HS512
    }
}

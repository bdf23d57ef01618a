/*
 * The two outcomes of a relogin attempt: Success or Fail.
 */
namespace Garvotor.Sylania.Authentication.Core.Service
{
    public enum ReloginResult
    {
        Success,
        Fail
    }
}

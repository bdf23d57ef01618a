/*
 * GetSession returns a plain string rather than Maybe, so HasSession is the only way this
 * interface offers to tell whether a session exists.
 */
namespace Garvotor.Sylania.Authentication.Core
{
    public interface SessionStore
    {
        bool HasSession();

        string GetSession();

        void SaveSession(string aSession);
    }
}

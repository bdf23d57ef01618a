/*
 * State of a UI test run: idle, running, passed or failed.
 */
namespace Garvotor.UITester
{
    public enum RunState
    {
        Idle, Passed, Failed, Running
    }
}

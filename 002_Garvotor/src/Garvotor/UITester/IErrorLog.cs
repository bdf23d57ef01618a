/*
 * Records a log message under a test fixture name and a test name.
 */
using UnityEngine;

namespace Garvotor.UITester
{
    public interface IErrorLog
    {
        void Log(string fixture, string test, string log);
    }
}

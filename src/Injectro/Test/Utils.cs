/*
 * Test helpers that return 0 or 1 so results can be summed into a failure count. Test runs an
 * action and turns any exception into a logged failure, and Assert logs a failed condition. Three
 * Test calls with one throwing add up to 1.
 */
using System;
using UnityEngine;

namespace Brarorix.Injectro.Test
{
    public class Utils
    {
        public class InjectroTestException : Exception
        {
            public InjectroTestException()
            {
            }

            public InjectroTestException(string message)
                : base(message)
            {
            }

            public InjectroTestException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        /// <param name="testName">test name</param>
        /// <param name="action">test script to run</param>
        /// <returns>0 - success, 1 - failure</returns>
        public static int Test(string testName, Action action)
        {
            // Stays 0 unless the catch runs, and the catch can run at most once, so the result is
            // 0 or 1.
            int result = 0;
            try
            {
                action();
            }
            catch (Exception e)
            {
                var message = string.Format("FAILED Test: \"{0}\",  with exception", testName);
                Debug.LogError(message);
                // The original exception is wrapped as the inner exception, so its stack trace is
                // kept in the log.
                Debug.LogException(new InjectroTestException(message, e));
                result++;
            }
            return result;
        }

        /// <param name="condition">inner condition</param>
        /// <param name="reasonMessage">condition name</param>
        /// <returns>0 - success, 1 - failure</returns>
        public static int Assert(bool condition, string reasonMessage)
        {
            if (!condition)
            {
                var message = string.Format("FAILED, reason: \"{0}\"", reasonMessage);
                Debug.LogError(message);
            }
            // Logs only on failure, but returns the code either way.
            return condition ? 0 : 1;
        }
    }
}

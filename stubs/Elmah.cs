// Stand-in for ELMAH (elmah.corelibrary, not served here): ErrorLog.GetDefault(context).Log(new Error(exception))
// writes the error to standard error, which the host's log shows.
using System;
using System.Web;

namespace Elmah
{
    public class Error
    {
        internal Exception exception;

        public Error(Exception e)
        {
            exception = e;
        }
    }

    public class ErrorLog
    {
        public static ErrorLog GetDefault(HttpContext context)
        {
            return new ErrorLog();
        }

        public string Log(Error error)
        {
            string id = Guid.NewGuid().ToString();
            Console.Error.WriteLine("ELMAH " + DateTime.Now.ToString("s") + " " + id + ": " + error.exception);
            return id;
        }
    }
}

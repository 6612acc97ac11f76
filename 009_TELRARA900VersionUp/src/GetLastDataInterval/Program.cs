/*
 * Prints the day count from InitRdb.GetLastDataDatetime for the local server, plus the integer
 * given as the first argument. It prints "arg error." when no argument is given, and prints
 * nothing when the lookup returns a negative count.
 */
using System;
using TELRARA900VersionUp.Utilities;

using Npgsql;


namespace GetLastDataInterval
{
    class Program
    {
        private static readonly string[] MM_INFO = new string[] { "MM", "MM_USER", "MM_USER_PASS" };
        static void Main(string[] args)
        {
            int intrval = 0;
            if (args.Length < 1)
            {
                Console.WriteLine("arg error.");
                return;
            }
            int results;
            string message;
            InitRdb initRdb = new InitRdb(AppDomain.CurrentDomain.BaseDirectory);
            initRdb.GetLastDataDatetime("127.0.0.1", out results, out message);
            if (results < 0)
            {
                return;
            }
            if (Int32.TryParse(args[0], out intrval))
            {
                // A non-integer argument is ignored: if the lookup returns 3, argument 7 prints
                // 10, and argument x prints 3.
                results += intrval;
            }
            Console.WriteLine(results.ToString());
        }
        
    }
}

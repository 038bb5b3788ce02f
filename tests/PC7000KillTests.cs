/*
 * Runs the PC7000Kill console's non-public Main through reflection with redirected console
 * streams, which are restored in finally. A single newline answers its input. The test expects the
 * German message that no active processes were found.
 */
using System;
using System.IO;
using Xunit;

namespace Soldetia.Tests
{
    public class PC7000KillTests
    {
        [Fact]
        public void ReportsThatNoProgramRuns()
        {
            var main = System.Reflection.Assembly.Load("PC7000Kill").GetType("PC7000_Kill.Program").GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            var output = new StringWriter();
            var oldOut = Console.Out;
            var oldIn = Console.In;
            try
            {
                Console.SetOut(output);
                Console.SetIn(new StringReader(Environment.NewLine));
                main.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }

            Assert.Contains("Es wurden keine aktiven Prozesse gefunden.", output.ToString());
        }
    }
}

/*
 * Kills each local process named PC7000, waiting for a keypress after each one, or reports that
 * none was running.
 */
using System;

namespace PC7000_Kill
{
    class Program
    {
        static void Main(string[] args)
        {
            var prozesse = System.Diagnostics.Process.GetProcessesByName("PC7000");

            // Stays false only when the name lookup returns an empty array.
            bool bol = false;
            foreach (var prozess in prozesse)
            {
                bol = true;
                prozess.Kill();
                Console.WriteLine("Prozess wurde erfolgreich gekillt: " + prozess.ProcessName);
                Console.ReadKey();
            }

            if (!bol)
            {
                Console.WriteLine("Es wurden keine aktiven Prozesse gefunden.");
                Console.ReadLine();
            }
        }
    }
}

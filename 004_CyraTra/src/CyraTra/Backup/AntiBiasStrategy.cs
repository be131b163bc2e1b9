/*
 * Maps a priority order to a count read from a CSV file, with priority 0 as the fallback entry.
 * The constructor seeds priority 0 with 0 before loading, so a missing or empty file still yields
 * 0 for every lookup.
 */
using Microsoft.VisualBasic.FileIO;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CyraTra.Backup
{
    internal class AntiBiasStrategy
    {
        private const int DefaultPriority = 0;
        private Dictionary<int, int> strategy;
        public AntiBiasStrategy(string configFile)
        {
            strategy = new Dictionary<int, int>();
            strategy[DefaultPriority] = 0;

            Load(configFile);
        }

        /// <summary>
        /// Unknown priorities get the priority-0 count, which the file can override.
        /// </summary>
        public int GetNumberToCopy(int priorityOrder)
        {
            if (!strategy.ContainsKey(priorityOrder))
                return strategy[DefaultPriority];

            return strategy[priorityOrder];
        }

        public void Load(string configFile)
        {
            // A null or missing path leaves the table unchanged.
            if (configFile == null || !File.Exists(configFile))
                return;

            using(TextFieldParser parser = new TextFieldParser(configFile, System.Text.Encoding.UTF8))
            {
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;

                // skip first line
                parser.ReadLine();

                while (!parser.EndOfData)
                {
                    //Processing row
                    string[] fields = parser.ReadFields();

                    // Column 0 is the priority and column 1 the count, and a repeated priority
                    // keeps its last row.
                    strategy[int.Parse(fields[0])] = int.Parse(fields[1]);
                }
            }
        }
    }
}

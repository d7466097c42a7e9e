using System;
using System.Collections.Generic;
using System.IO;

namespace Common
{
    /// <summary>
    /// Settings from the key=value lines of xcam.config beside the program, when that file exists.
    /// </summary>
    public class XcamConfig
    {
        public static XcamConfig Instance { get; } = new XcamConfig(Path.Combine(AppContext.BaseDirectory, "xcam.config"));

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        private XcamConfig(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            foreach (var line in File.ReadAllLines(path))
            {
                int index = line.IndexOf('=');
                if (index > 0)
                {
                    _values[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                }
            }
        }

        public string GetString(string key, string defaultValue)
        {
            return _values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// The first and last period shown, from start-period and end-period; all periods by default.
        /// </summary>
        public (int, int) PeriodRange =>
            (int.Parse(GetString("start-period", "0")), int.Parse(GetString("end-period", $"{Global.Periods - 1}")));
    }
}

namespace Zendedex
{
    using System.Collections.Generic;

    /// <summary>
    /// A method of generating unique identifiers.
    /// </summary>
    public class CommonIDGenerator : IIDGenerator
    {
        /// <summary>
        /// The shared instance.
        /// </summary>
        private static CommonIDGenerator _instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static CommonIDGenerator Instance
        {
            get
            {
                // Created on first access; every caller then shares one set of counters.
                if (_instance == null)
                {
                    _instance = new CommonIDGenerator();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The dictionary of keyed ID's
        /// </summary>
        private Dictionary<string, int> keyedIDs = new Dictionary<string, int>();

        /// <summary>
        /// Generates a unique identifier.
        /// </summary>
        /// <returns>A unique id within the application.</returns>
        public string Generate()
        {
            return Generate(string.Empty);
        }

        /// <summary>
        /// Generates a unique identifier with the specified prefix.
        /// </summary>
        /// <param name="prefix">The prefix to use when generating the id.</param>
        /// <returns>A unique ID using the specified prefix.</returns>
        public string Generate(string prefix)
        {
            // A null prefix shares the empty prefix's counter.
            if (prefix == null)
                prefix = string.Empty;

            int key = 0;

            // A new prefix is seeded at 0 so the first ID it yields is 1.
            if (!keyedIDs.TryGetValue(prefix, out key))
            {
                keyedIDs.Add(prefix, key);
            }

            key = keyedIDs[prefix];
            // Pre-increment stores and returns the next value; each prefix counts on its own, e.g.
            // "btn" gives "btn_1", "btn_2" while the empty prefix gives "1".
            keyedIDs[prefix] = ++key;

            if (prefix.Length > 0)
            {
                return string.Format("{0}_{1}", prefix, key);
            }
            else
            {
                return key.ToString();
            }
        }
    }
}

using SQLite;

namespace FenbeRio.DataModel
{
    public class Country
    {
        /// <summary>
        /// Country code, e.g. "NO".
        /// </summary>
        [PrimaryKey]
        public string Code { get; set; }

        public string Name { get; set; }
    }
}

using SQLite;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// The app's settings, one row.
    /// </summary>
    public class SystemSettings
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// File name of the offer template chosen as default.
        /// </summary>
        public string SelectedTemplateName { get; set; }
    }
}

using System.Collections.Generic;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// A list answer from the backend, its items under Items.
    /// </summary>
    public class PartialListResult<T>
    {
        public List<T> Items { get; set; }
    }
}

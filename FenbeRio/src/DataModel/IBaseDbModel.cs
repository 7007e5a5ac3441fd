using System;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// A stored row keyed by a Guid.
    /// </summary>
    public interface IBaseDbModel
    {
        Guid Id { get; set; }
    }
}

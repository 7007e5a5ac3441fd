using System;

namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// Records on the offer that it was sent.
    /// </summary>
    public class SendOfferItemCommand : Qualeria.Domain.Commands.Command
    {
        public Guid OfferId { get; set; }

        public DateTime SendDateUtc { get; set; }

        public bool IsSentByPrint { get; set; }

        public string FileName { get; set; }

        public string Description { get; set; }
    }
}

using System;

namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// Uploads a survey and asks the backend to make the offer OfferId from its document.
    /// </summary>
    public class CreateSurveyAndGenerateOfferCommand : SurveyCommand
    {
        public Guid OfferId { get; set; }
    }
}

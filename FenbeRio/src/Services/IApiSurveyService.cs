using System;
using System.Collections.Generic;
using FenbeRio.DataModel;

namespace FenbeRio.Services
{
    /// <summary>
    /// Surveys and offers sent to the backend.
    /// </summary>
    public interface IApiSurveyService
    {
        List<Survey> GetAllSurveys();

        void UploadSurveyToCloud(Survey survey);

        Guid UploadSurveyAndOffer(Survey survey);

        bool UpdateOffer(Guid offerId, Guid fileNameId, string description);

        bool SendSurveyByEmail(string emailAddress, string copyTo, string subject, string body, Guid surveyId, Guid offerId, Guid fileNameId);
    }
}

using System;

namespace FenbeRio.Services
{
    public interface ISurveyService
    {
        Guid CreateSurvey();
    }
}

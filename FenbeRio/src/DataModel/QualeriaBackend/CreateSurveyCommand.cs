namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// Uploads a new survey.
    /// </summary>
    public class CreateSurveyCommand : SurveyCommand
    {
    }
}

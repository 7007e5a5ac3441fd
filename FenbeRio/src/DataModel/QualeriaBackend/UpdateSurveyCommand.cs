namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// Sends a survey that was uploaded before.
    /// </summary>
    public class UpdateSurveyCommand : SurveyCommand
    {
    }
}

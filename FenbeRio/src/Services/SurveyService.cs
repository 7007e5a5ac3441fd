/*
 * Creates a new survey and its first dependent rows. CreateSurvey adds the survey, then an empty
 * Template, then a cost-line group named "Tilbudsposter", each linked by the survey's Id, and
 * returns that Id. The repository is resolved from the shared container at construction.
 */
using Autofac;
using FenbeRio.CostLines.Model;
using FenbeRio.DataModel;
using Qualeria.MobileBackend.DAL;
using System;
using Xamarin.Forms;

namespace FenbeRio.Services
{
    public class SurveyService : ISurveyService
    {
        private readonly IRepositoryService _repositoryService;
        private readonly IImageFileService _fileService;

        public SurveyService()
        {
            _fileService = DependencyService.Get<IImageFileService>();
            _repositoryService = Qualeria.MobileBackend.AutoFac.Container.Resolve<IRepositoryService>();
        }
        public Guid CreateSurvey()
        {
            // Create Survey
            var newSurvey = new DataModel.Survey
            {
                Id = Guid.NewGuid(),
                Date = DateTime.Now
            };
            // Expiry is exactly 30 days after the creation time, keeping the same time of day.
            newSurvey.ExpirationDate = newSurvey.Date.AddDays(30);
            _repositoryService.AddNew(newSurvey);

            // Create Template
            var newTemplate = new Template
            {
                Id = Guid.NewGuid(),
                SurveyId = newSurvey.Id
            };
            _repositoryService.AddNew(newTemplate);

            //  Create CostLineGroup
            var newCostLineGroup = new SurveyCostlineGroup
            {
                Id = Guid.NewGuid(),
                SurveyId = newSurvey.Id,
                GroupId = Guid.NewGuid(),
                Name = "Tilbudsposter"
            };

            // Both Id and GroupId of this group are freshly generated Guids.
            _repositoryService.AddNew(newCostLineGroup);

            // Only the Id is returned, so callers load the survey again from the repository if
            // they need it.
            return newSurvey.Id;
        }
    }
}

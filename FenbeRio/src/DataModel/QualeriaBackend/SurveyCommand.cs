using System;
using System.Collections.Generic;
using FenbeRio.CostLines.Model;

namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// What the survey commands carry: the survey with its contacts, cost lines, pictures and
    /// document.
    /// </summary>
    public abstract class SurveyCommand : Qualeria.Domain.Commands.Command
    {
        public Guid UserId { get; set; }

        public List<SurveyContactInfo> ContactInfos { get; set; }

        public List<SurveyCostlineGroup> CostlineGroups { get; set; }

        public List<SurveyPicture> Pictures { get; set; }

        public string SurveyAddress { get; set; }

        public string WorkingTitle { get; set; }

        public DateTime OfferDate { get; set; }

        public DateTime OfferExpirationDate { get; set; }

        public string Notes { get; set; }

        public Guid CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerAddress { get; set; }

        public string DocumentHtml { get; set; }
    }
}

/*
 * Supplies the template choices for a bindable picker, pairing each HTML template file name with
 * its localized title.
 */
using System;
using System.Collections.Generic;
using FenbeRio.Localization;
using FenbeRio.ViewModels;

namespace FenbeRio.Statics
{
    public static class TemplatesTextsHelper
    {
        /// <summary>
        /// Each read invokes the delegate, so callers get a new list with titles read from
        /// TextResources at that moment; entries come in the order 3, 1, 2.
        /// </summary>
        public static List<BindablePickerViewModel> List => _list();

        private static Func<List<BindablePickerViewModel>> _list = () =>
        {
            return new List<BindablePickerViewModel>()
            {
                new BindablePickerViewModel() {IdStr = "SmartTilbudTemplateStandard03.html",Name = TextResources.TemplateTitle_3},
                new BindablePickerViewModel() {IdStr = "SmartTilbudTemplateStandard01.html",Name = TextResources.TemplateTitle_1},
                new BindablePickerViewModel() {IdStr = "SmartTilbudTemplateStandard02.html",Name = TextResources.TemplateTitle_2},
            };
        };


    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    /// <summary>
    /// Step navigation by contract: a step names the contract of the next step, and the view model
    /// in the contracts list that implements it is opened with the same parameter.
    /// </summary>
    public static class NavigationSteps
    {
        public static void GotoNextStep(IList<Type> contracts, ClaimFlowParameter parameter, Type currentStep, Type nextStep)
        {
            var viewModelType = contracts.FirstOrDefault(t => nextStep.IsAssignableFrom(t) && !currentStep.IsAssignableFrom(t));
            if (viewModelType == null)
                return;
            var viewModel = (ClaimBaseViewModel)Activator.CreateInstance(viewModelType);
            viewModel.Prepare(parameter);
            BaseViewModel.Navigator.Navigate(viewModel);
        }
    }
}

/*
 * Tracks the position in a multi-step flow and exposes the remaining count and a "current of
 * total" label for binding.
 */
using System.Linq.Expressions;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class ProgressModel : MvxNotifyPropertyChanged
    {
        private int _currentStep;
        private int _totalSteps;

        public int CurrentStep
        {
            get
            {
                return _currentStep;
            }
            set
            {
                // Both setters also raise change for RemainingSteps and ProgressLabel, because
                // those are computed and have no setters of their own. Writing an equal value
                // raises nothing.
                if (value != _currentStep)
                {
                    _currentStep = value;
                    RaisePropertyChanged(() => CurrentStep);
                    RaisePropertyChanged(() => RemainingSteps);
                    RaisePropertyChanged(() => ProgressLabel);
                }
            }
        }

        public int TotalSteps
        {
            get
            {
                return _totalSteps;
            }
            set
            {
                if (value != _totalSteps)
                {
                    _totalSteps = value;
                    RaisePropertyChanged(() => TotalSteps);
                    RaisePropertyChanged(() => RemainingSteps);
                    RaisePropertyChanged(() => ProgressLabel);
                }
            }
        }

        public int RemainingSteps
        {
            get
            {
                return TotalSteps - CurrentStep;
            }
        }

        public string ProgressLabel
        {
            get
            {
                // With CurrentStep 2, TotalSteps 5 and OfLocalized "of", this gives "2 of 5", and
                // RemainingSteps gives 3.
                return $"{CurrentStep} {OfLocalized} {TotalSteps}";
            }
        }

        /// <summary>
        /// Setting this raises no notification, so a bound label shows the new word only after the
        /// next step change.
        /// </summary>
        public string OfLocalized { get; set; }
    }
}

/*
 * Holds one bindable expense entry: a description, a yes/no answer and a radio group of pet
 * boarding services, each raising change notifications when assigned.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class OtherExpenseItem : MvxNotifyPropertyChanged
    {
        private string _description;
        private YesNoModel _yesOrNo;
        private RadioGroup<PetBoardingServices> _options;
        
        public string Description
        {
            get => _description;
            // SetProperty notifies bindings only when the new value differs from the stored one.
            set => SetProperty(ref _description, value);
        }
        
        public YesNoModel YesOrNo
        {
            get => _yesOrNo;
            set => SetProperty(ref _yesOrNo, value);
        }
        public RadioGroup<PetBoardingServices> Options
        {
            get => _options;
            set => SetProperty(ref _options, value);
        }
    }
}

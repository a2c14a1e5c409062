/*
 * A list section that gets one Item when it is built; that item exposes the localized add-vehicle
 * title and the AddVehicleCommand of the question view model.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PraAddVehicleSection : List<object>
    {
        public PraAddVehicleSection(PraQuestionViewModel question)
        {
            Add(new Item(question));
        }

        /// <summary>
        /// Both properties read from the question view model on each access, so they show its
        /// current command.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            private PraQuestionViewModel _question;

            public string Title => _question.TextSource.GetText("_MOBILE_ADDVEHICLE");
            public IMvxCommand AddVehicleCommand => _question.AddVehicleCommand;

            public Item(PraQuestionViewModel question)
            {
                _question = question;
            }
        }
    }

}

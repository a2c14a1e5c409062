/*
 * Holds a list of selectable buttons and routes every button's Clicked event to one handler. That
 * handler checks the optional CanSelect filter, applies single- or multi-select behaviour, and
 * then raises ButtonClicked with the button's Data. Buttons added through either Add overload get
 * the handler, and ClearButtons removes it before emptying the list.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    public class RadioGroup<T>
    {
        public MvxObservableCollection<ButtonSelectModel<T>> Buttons { get; private set; } =
            new MvxObservableCollection<ButtonSelectModel<T>>();

        public event EventHandler<T> ButtonClicked;
        public Func<ButtonSelectModel<T>, bool> CanSelect { get; set; }
        public bool IsMultiSelect { get; set; }

        public void Add(string title, string subTitle, T data, bool isSelected = false)
        {
            var button = new ButtonSelectModel<T>()
            {
                Title = title,
                SubTitle = subTitle,
                Data = data
            };
            button.Clicked += Button_Clicked;
            // The initial selection is set directly, so it does not raise ButtonClicked. The
            // two-argument overload leaves IsSelected at its default.
            button.IsSelected = isSelected;
            Buttons.Add(button);
        }

        public void Add(string title, T data)
        {
            var button = new ButtonSelectModel<T>()
            {
                Title = title,
                Data = data,
            };
            button.Clicked += Button_Clicked;
            Buttons.Add(button);
        }

        public void ClearButtons()
        {
            // Each button is unsubscribed first, so a removed button that is still clicked no
            // longer changes the group.
            foreach (var button in Buttons)
            {
                button.Clicked -= Button_Clicked;
            }
            Buttons.Clear();
        }

        private void Button_Clicked(object sender, ButtonSelectModel<T> e)
        {
            // A rejected click changes no selection and raises no event.
            if (CanSelect != null && !CanSelect(e)) return;
            if (IsMultiSelect)
            {
                e.IsSelected = !e.IsSelected;
            }
            else
            {
                // Every button is cleared, including the clicked one, and then the clicked one is
                // flipped, so it always ends selected. If A was selected and is clicked again, it
                // goes to false and then back to true, so single-select cannot be emptied by a
                // click.
                foreach (var button in Buttons)
                {
                    button.IsSelected = false;
                }
                e.IsSelected = !e.IsSelected;
            }

            // Listeners get the button's Data with a null sender, not the button itself.
            ButtonClicked?.Invoke(null, e.Data);
        }
    }
}

/*
 * Builds a one-row list section asking whether a dependent is relocating. The row reads and writes
 * IsRelocating directly through the shared PraDependentViewModel, so any answer lands on that
 * dependent's answer object.
 */
using System.Linq.Expressions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
	public class PraDependentIsRelocatingSection : TitledList<object>
	{
		public bool IsPreview { get; }

		/// <summary>
		/// True only for dependent number 1 in preview with a non-null title. In that case the
		/// header gets that title and the edit-page command. Any other dependent, for example
		/// number 2, gets the localized label followed by "2" and that dependent's remove command.
		/// </summary>
		private static bool ShouldChoosePageTitle(bool isPreview, string previewPageTitle, int number)
		{
			return isPreview && previewPageTitle != null && number == 1;
		}

		public PraDependentIsRelocatingSection(PraDependentViewModel dep, int number, bool isPreview, string previewPageTitle, IMvxCommand editPageCommand)
			: base(
				new[] { new Item(dep, isPreview) },
				!ShouldChoosePageTitle(isPreview, previewPageTitle, number) ?
					$"{dep.TextSource.GetText("PRA_ADDDEPENDANTBTN")} {number}" :
					previewPageTitle,
				!ShouldChoosePageTitle(isPreview, previewPageTitle, number) ?
					dep.RemoveDependentCommand :
					editPageCommand,
				ShouldChoosePageTitle(isPreview, previewPageTitle, number))
		{
			IsPreview = isPreview;
		}

		public class Item : MvxNotifyPropertyChanged
		{
			PraDependentViewModel _dep;

			public string Question
			{
				get => _dep.TextSource.GetText("_MOBILE_ISRELOCATINGWITHYOU");
			}

			public bool IsPreview { get; }

			public bool? IsRelocating
			{
				get => _dep.IsRelocating;
				set
				{
					_dep.IsRelocating = value;
					RaisePropertyChanged(() => IsRelocating);
				}
			}

			public Item(PraDependentViewModel dep, bool isPreview)
			{
				_dep = dep;
				IsPreview = isPreview;
			}
		}
	}
}

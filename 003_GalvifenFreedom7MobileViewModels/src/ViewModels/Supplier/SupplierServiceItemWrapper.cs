/*
 * Wraps one of the move's service types for a list row, shows how many suppliers it has, and
 * passes its add and view actions to SupplierServicesViewModel.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
	public class SupplierServiceItemWrapper
	{
		private readonly MoveSupplierServiceTypeModel _dtoModel;
		private readonly SupplierServicesViewModel _viewModel;

		public SupplierServiceItemWrapper(MoveSupplierServiceTypeModel dtoModel, SupplierServicesViewModel viewModel)
		{
			_dtoModel = dtoModel;
			_viewModel = viewModel;
		}
		public IMvxLanguageBinder TextSource => _viewModel.TextSource;
		/// <summary>
		/// A null Suppliers list makes the lifted comparison false, so HasSuppliers is false.
		/// </summary>
		public bool HasSuppliers => _dtoModel.Suppliers?.Count > 0;
		public bool HasNotSuppliers => !HasSuppliers;

		public MoveSupplierServiceTypeModel Item => _dtoModel;
		/// <summary>
		/// The count falls back to 0 when Suppliers is null, giving "TypeName - 0 " followed by the
		/// localized word.
		/// </summary>
		public string Label => $"{_dtoModel.Type.Name} - {_dtoModel.Suppliers?.Count??0} {TextSource.GetText("SUPPLIER_SELECTED")}";
		/// <summary>
		/// Empty when there are no suppliers; with two it reads " - Selected(2)".
		/// </summary>
		public string SelectedCount => _dtoModel.Suppliers?.Count > 0 ? $" - Selected({_dtoModel.Suppliers.Count})" : "";
		public IMvxCommand AddSupplierCommand
		{
			get
			{
				// Both commands are built anew on each read and hand this row's model to the
				// owner.
				return new MvxCommand(async () =>{

					await _viewModel.ShowSelectSupplier(_dtoModel);
				});
			}
		}

		public IMvxCommand ViewSuppliersCommand
		{
			get
			{
				return new MvxCommand(async () =>
				{
					await _viewModel.ViewSelectedSuppliers(_dtoModel);
				});
			}
		}
	}
}

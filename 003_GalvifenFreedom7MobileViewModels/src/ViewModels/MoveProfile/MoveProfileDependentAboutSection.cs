using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentAboutSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        /// <summary>
        /// Builds the name and birth date rows of one dependent, read-only when isReadMode is true,
        /// editable otherwise.
        /// </summary>
        public MoveProfileDependentAboutSection(bool isReadMode, DependentInfoViewModel _dto)
        {
            if (isReadMode)
            {
                AddRange(CreateItemsRead(_dto));
            }
            else
            {
                AddRange(CreateItemsEdit(_dto));
            }
        }

        /// <summary>
        /// Every row reads the dependent through a lambda, so the displayed value follows later
        /// changes to the dependent.
        /// </summary>
        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel _dto)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, b.GetText("MOVEPROFILE_FIRSTNAME"), () => _dto.FirstName),
                new ItemReadSimple(10, b.GetText("MOVEPROFILE_MIDDLENAME"), () => _dto.MiddleName),
                new ItemReadSimple(10, b.GetText("MOVEPROFILE_LASTNAME"), () => _dto.LastName),
                new ItemReadSimple(10, b.GetText("MOVEPROFILE_DOB"), () => _dto.DateOfBirth.HasValue ? _dto.DateOfBirth.Value.ToString("dd'/'MM'/'yyyy") : string.Empty),
            };
        }

        /// <summary>
        /// Each editor writes straight back into the dependent and passes the property name along
        /// with it.
        /// </summary>
        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel _dto)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemEditSimple<string>(10, b.GetText("MOVEPROFILE_FIRSTNAME"), true, () => _dto.FirstName, (s) => _dto.FirstName = s, _dto, nameof(_dto.FirstName)),
                new ItemEditSimple<string>(10, b.GetText("MOVEPROFILE_MIDDLENAME"), true, () => _dto.MiddleName, (s) => _dto.MiddleName = s, _dto, nameof(_dto.MiddleName)),
                new ItemEditSimple<string>(10, b.GetText("MOVEPROFILE_LASTNAME"), true, () => _dto.LastName, (s) => _dto.LastName = s, _dto, nameof(_dto.LastName)),
                new ItemEditSimple<DateTime?>(10, b.GetText("MOVEPROFILE_DOB"), true, () => _dto.DateOfBirth.HasValue ? _dto.DateOfBirth.Value.DateTime : (DateTime?)null, (s) => _dto.DateOfBirth = s, _dto, nameof(_dto.DateOfBirth))
            };
        }
    }
}

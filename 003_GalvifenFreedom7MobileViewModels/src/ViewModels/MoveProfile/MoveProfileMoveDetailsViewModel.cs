/*
 * Backs the move-details step of a move profile. One MoveProfileMoveDetails DTO is edited through
 * pass-through properties covering the principal residence (as home owner, or as renter with an
 * optional sold property), the mailing address and the destination property. RefreshData must run
 * after MoveDetailsDto is set: it loads the country and intention dictionaries, builds the
 * selectable lists and four AddressInfoViewModel instances over parts of the DTO, and only then
 * allows edit rows to be built. The view reads ItemsRead2D or ItemsEdit2D, which on every access
 * rebuild a flat row list from the current answers and group it into sections by GroupId, so
 * setters that show or hide rows raise ItemsEdit2D. Selection screens report back through
 * messenger messages subscribed in the constructor and released in ViewDestroy, and Validate
 * combines role- and intention-gated rules with the address view models' own checks.
 */
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IDictionaryService = Galvifen.Freedom7.Mobile.Services.Contracts.IDictionaryService;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    /// <summary>
    /// Keeps only selections, flags and lists of its own; every answer lives either in _dto or in
    /// one of the four address view models, and both row lists are rebuilt from them each time the
    /// view asks.
    /// </summary>
    public class MoveProfileMoveDetailsViewModel : MoveProfileChildViewModel
    {
        /// <summary>
        /// The DTO behind almost every property. Assign it through MoveDetailsDto before
        /// RefreshData, whose first steps dereference it with no null check. Setters also
        /// dereference it directly, while most getters use ?. and yield null instead.
        /// </summary>
        private MoveProfileMoveDetails _dto;
        /// <summary>
        /// Becomes true as the last step of RefreshData, and nothing in the class sets it back to
        /// false; CreateItemsEdit2D tests it before building anything.
        /// </summary>
        private bool _receivedData;
        private IServicesOwner _servicesOwner;
        /// <summary>
        /// Two-item list holding the home-owner and renter choices. Its selection callback sets
        /// IsRenter, and it is built once in RefreshData from the DTO's role.
        /// </summary>
        private SelectableListModel<DictionaryItemStringModel> _principleResidenceTypes;
        /// <summary>
        /// Intention list for the home-owner role. InitializeHomeOwnerItems rebuilds it in
        /// RefreshData and again whenever the role switches back to home owner, and its callback
        /// writes HomeOwnerInfo.IntentionId.
        /// </summary>
        private SelectableListModel<DictionaryItemStringModel> _homeOwnerIntentions;
        /// <summary>
        /// Intention list for the renter role, rebuilt by InitializeRenterItems in RefreshData and
        /// whenever the role switches to renter; its callback writes RenterInfo.IntentionId.
        /// </summary>
        private SelectableListModel<DictionaryItemStringModel> _renterIntentions;
        /// <summary>
        /// Destination intention list. Its callback, set in RefreshData, writes the DTO's
        /// destination IntentionId, recomputes the four intention flags and drops destination
        /// validation errors.
        /// </summary>
        private SelectableListModel<DictionaryItemStringModel> _destinationIntentions;
        /// <summary>
        /// Country models built once in RefreshData. The same list instance is passed to all four
        /// address view models, so they share one set of country items.
        /// </summary>
        private List<DictionaryItemStringModel> _countries;
        /// <summary>
        /// Raw renter intentions kept after RefreshData, so the IsRenter setter can rebuild
        /// RenterIntentions without another dictionary call.
        /// </summary>
        private List<Services.DTO.Dictionary.DictionaryItem> _renterIntentionsDto;
        /// <summary>
        /// Raw home-owner intentions kept for the same reason, so InitializeHomeOwnerItems can run
        /// again when the role switches back.
        /// </summary>
        private IEnumerable<Services.DTO.Dictionary.DictionaryItem> _homeOwnerIntentionsDto;
        /// <summary>
        /// Principal residence address. Both roles use it, so the renter rows and the home-owner
        /// rows both read it, and both open HomeOwnerCountryClickCommand for its country.
        /// </summary>
        private AddressInfoViewModel _addressInfo;
        /// <summary>
        /// Address of the property a renter sold. Its rows and its validation in Validate apply
        /// only while RenterInfoDidOwnPropertyAndSellIn12Months is true.
        /// </summary>
        private AddressInfoViewModel _renterAddressInfo;
        /// <summary>
        /// Mailing address view model. InitializeMailingAddress replaces it in RefreshData and each
        /// time the same-as-principal answer is set to yes.
        /// </summary>
        private AddressInfoViewModel _mailingAddressInfo;
        /// <summary>
        /// Destination property address. Validate checks it only while the return intention is
        /// selected, although its rows are always part of the destination section.
        /// </summary>
        private AddressInfoViewModel _destinationAddressInfo;

        /// <summary>
        /// Hint text used as the title of the empty first item in each intention list. It is read
        /// from TextSource on every access, so a language change shows up the next time a list is
        /// built.
        /// </summary>
        public string EmptyValue => TextSource.GetText("COMMON_DROPDOWNHINT");
        /// <summary>
        /// Id of that hint item. Because it is empty, an IntentionId equal to it fails the
        /// String.IsNullOrEmpty checks in AddValidationRules, so leaving the hint as the stored
        /// intention counts as no intention chosen.
        /// </summary>
        public const string EmptyValueKey = "";
        /// <summary>
        /// Destination intention ids compared with the selected item's Id in the
        /// DestinationIntentions callback. Each one switches on exactly one of the four intention
        /// flags; any other id, including the hint's empty one, leaves all four false.
        /// </summary>
        public const string RentPropertyIntension = "RENT";
        public const string PurchaseResidanceIntension = "PURRES";
        public const string OtherIntension = "UNDECI";
        public const string ReturnIntension = "RETRES";

        /// <summary>
        /// Command backing fields. Each command property creates its command on first read and
        /// returns the cached instance afterwards, so bindings always see the same object.
        /// </summary>
        private IMvxCommand _setHomeOwnerRoomsNumberCommand;
        private IMvxCommand _setHomeOwnerOriginalPurchaseDate;
        private IMvxCommand _setRenterInfoOriginalPurchaseDate;
        private IMvxCommand _setHomeOwnerListingEffectiveDate;
        private IMvxCommand _setHomeOwnerListingExpiryDate;
        private IMvxCommand _setHomeOwnerClosingDate;
        private IMvxCommand _setRenterNumberOfRoomsCommand;
        private IMvxCommand _setRenterClosingDate;
        private IMvxCommand _setDestinationClosingDateCommand;
        /// <summary>
        /// Async because the mailing address tooltip is shown by awaiting Navigator.Navigate.
        /// </summary>
        private IMvxAsyncCommand _viewMailingAddressTooltipCommand;
        private IMvxCommand _showRoomNumberTooltipCommand;
        private IMvxCommand _showAppraisedValueTooltipCommand;
        private IMvxCommand _showListingExpiryDateTooltipCommand;
        private IMvxCommand _showListPriceTooltipCommand;
        private IMvxCommand _showListingDateTooltipCommand;
        /// <summary>
        /// Tokens returned by Messenger.Subscribe in the constructor. ViewDestroy passes each one
        /// back to Unsubscribe, so each field must keep its token until then.
        /// </summary>
        private MvxSubscriptionToken _tokenSelectedIntention;
        private MvxSubscriptionToken _tokenSelectedHomeOwnerCountryId;
        private MvxSubscriptionToken _tokenSelectedRenterCountryId;
        private MvxSubscriptionToken _tokenSelectMailingCountryId;
        private MvxSubscriptionToken _tokenSelectDestinationCountryId;
        /// <summary>
        /// Destination intention flags. The DestinationIntentions callback recomputes all four on
        /// each selection, and turning some of them off also clears the destination fields that
        /// belong to them.
        /// </summary>
        private bool _isOtherDestionationIntension;
        private bool _isRentPropertyDestionationIntension;
        private bool _isPurchaseResidanceDestionationIntension;
        private bool _isReturnToOwnedResidenceIntension;
        /// <summary>
        /// Commands that open the intention and country selection screens. The choice is not
        /// returned by these commands; it arrives later through the messenger handlers.
        /// </summary>
        private IMvxCommand _intentionClickCommand;
        private IMvxCommand _homeOwnerCountryClickCommand;
        private IMvxCommand _renterCountryClickCommand;
        private IMvxCommand _mailingCountryClickCommand;
        private IMvxCommand _destinationCountryClickCommand;

        /// <summary>
        /// Only wires messenger subscriptions. No DTO exists yet, so nothing that reads _dto may
        /// run here; the data arrives through MoveDetailsDto and RefreshData.
        /// </summary>
        public MoveProfileMoveDetailsViewModel(IServicesOwner servicesOwner)
            : base(servicesOwner)
        {
            _servicesOwner = servicesOwner;
            // Each handler below ignores a null message and otherwise updates one selection and
            // rebuilds the edit rows. Subscribing here means messages are handled from
            // construction until ViewDestroy.
            _tokenSelectedIntention = Messenger.Subscribe<MoveProfileSelectIntentionMessage>(message =>
            {
                OnSelectedMessage(message);
            });
            _tokenSelectedHomeOwnerCountryId = Messenger.Subscribe<MoveProfileHomeOwnerSelectedCountryIdMessage>(message =>
            {
                OnSelectedHomeOwnerCountry(message);
            });
            _tokenSelectedRenterCountryId = Messenger.Subscribe<MoveProfileRenterSelectedCountryIdMessage>(message =>
            {
                OnSelectedRenterCountry(message);
            });
            _tokenSelectMailingCountryId = Messenger.Subscribe<MoveProfileMailingAddressSelectedCountryIdMessage>(message =>
            {
                OnSelectedMailingCountry(message);
            });
            _tokenSelectDestinationCountryId = Messenger.Subscribe<MoveProfileDestinationDetailsSelectedCountryIdMessage>(message =>
            {
                OnSelectDestinationCountry(message);
            });
        }

        /// <summary>
        /// Resolved from the MvvmCross IoC container on every access rather than injected through
        /// the constructor.
        /// </summary>
        public IDialogService DialogService => Mvx.IoCProvider.Resolve<IDialogService>();
        /// <summary>
        /// Also resolved on every access; the using alias at the top pins this name to the
        /// Services.Contracts interface.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();
        public string Title => TextSource.GetText("MOVEPROFILE_MOVEDETAILTITLE");

        /// <summary>
        /// Replacing the DTO only notifies. The lists and address view models keep what RefreshData
        /// built from the previous DTO, so call RefreshData after assigning a new one for them to
        /// follow it.
        /// </summary>
        public MoveProfileMoveDetails MoveDetailsDto
        {
            get => _dto;
            set
            {
                _dto = value;
                RaisePropertyChanged(() => MoveDetailsDto);
            }
        }

        /// <summary>
        /// Joined by plain concatenation, so a null part becomes empty: city X, province null and
        /// country Z give "X, , Z". It reads _dto without ?., so it needs the DTO set.
        /// </summary>
        public string OriginLocation => _dto.OriginCity + ", " + _dto.OriginProvince + ", " + _dto.OriginCountry;

        /// <summary>
        /// Same join over the destination city, province and country, with the same handling of
        /// null parts.
        /// </summary>
        public string DestinationLocation => _dto.DestinationCity + ", " + _dto.DestinationProvince + ", " + _dto.DestinationCountry;

        public SelectableListModel<DictionaryItemStringModel> PrincipleResidenceTypes
        {
            get => _principleResidenceTypes;
            set
            {
                _principleResidenceTypes = value;
                RaisePropertyChanged(() => PrincipleResidenceTypes);
            }
        }

        /// <summary>
        /// Switching role discards the other role's data: becoming a renter replaces HomeOwnerInfo
        /// with a new empty object, becoming a home owner replaces RenterInfo. The list of the role
        /// being switched to is rebuilt from the stored dictionary items, so its selection follows
        /// that role's stored IntentionId.
        /// </summary>
        public bool IsRenter
        {
            get => _dto.IsRenter;
            set
            {
                _dto.IsRenter = value;
                if (value)
                {
                    // Home-owner answers are dropped here, so switching to renter and back
                    // restores nothing; the home-owner rows then show an empty object.
                    _dto.HomeOwnerInfo = new HomeOwnerPropertyInfo();
                    // Uses the items stored by RefreshData; before RefreshData has run, the stored
                    // collection is still null.
                    InitializeRenterItems(_renterIntentionsDto);
                }
                else
                {
                    // Mirror of the branch above: renter answers, including the sold property, are
                    // dropped when the profile becomes a home owner.
                    _dto.RenterInfo = new RenterPropertyInfo();
                    InitializeHomeOwnerItems(_homeOwnerIntentionsDto);
                }

                // RaiseAllPropertiesChanged already signals every property; the explicit raises
                // that follow name the role-dependent ones the row builders read.
                RaiseAllPropertiesChanged();
                RaisePropertyChanged(() => IsRenter);
                RaisePropertyChanged(() => IsHomeOwner);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Derived and never stored. It changes whenever IsRenter does, and the IsRenter setter
        /// raises it.
        /// </summary>
        public bool IsHomeOwner => !IsRenter;

        public AddressInfoViewModel AddressInfoAddressViewModel
        {
            get => _addressInfo;
            set
            {
                _addressInfo = value;
                RaisePropertyChanged(() => AddressInfoAddressViewModel);
            }
        }

        public AddressInfo PrincipalResidence
        {
            get => _dto.PrincipalResidence;
            set
            {
                _dto.PrincipalResidence = value;
                RaisePropertyChanged(() => PrincipalResidence);
            }
        }

        public HomeOwnerPropertyInfo HomeOwnerInfo
        {
            get => _dto.HomeOwnerInfo;
            set
            {
                _dto.HomeOwnerInfo = value;
                RaisePropertyChanged(() => HomeOwnerInfo);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> HomeOwnerIntentions
        {
            get => _homeOwnerIntentions;
            set
            {
                _homeOwnerIntentions = value;
                RaisePropertyChanged(() => HomeOwnerIntentions);
            }
        }

        /// <summary>
        /// Unlike most getters here, this one has no ?. chain, so it needs both _dto and
        /// HomeOwnerInfo. RefreshData creates HomeOwnerInfo when it is missing, and the IsRenter
        /// setter only ever replaces it with a new object.
        /// </summary>
        public int? HomeOwnerInfoNumberOfRooms
        {
            get => _dto.HomeOwnerInfo.NumberOfRooms;
            set
            {
                _dto.HomeOwnerInfo.NumberOfRooms = value;
                RaisePropertyChanged(() => HomeOwnerInfoNumberOfRooms);
            }
        }

        /// <summary>
        /// Pattern for validated fields: store in the DTO, hand the new value to the base
        /// RemoveValidationError, then notify. The property name also serves as the rule key in
        /// AddValidationRules.
        /// </summary>
        public decimal? HomeOwnerOriginalPurchasePrice
        {
            get => _dto.HomeOwnerInfo.OriginalPurchasePrice;
            set
            {
                _dto.HomeOwnerInfo.OriginalPurchasePrice = value;
                // Runs before the change notification, so a row refreshing on PropertyChanged
                // reads the validation state after the removal.
                RemoveValidationError(value);
                RaisePropertyChanged(() => HomeOwnerOriginalPurchasePrice);
            }
        }

        /// <summary>
        /// Stored as DateTimeOffset in the DTO; the edit rows convert to DateTime when reading and
        /// back to DateTimeOffset when writing.
        /// </summary>
        public DateTimeOffset? HomeOwnerOriginalPurchaseDate
        {
            get => _dto?.HomeOwnerInfo?.OriginalPurchaseDate;
            set
            {
                _dto.HomeOwnerInfo.OriginalPurchaseDate = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => HomeOwnerOriginalPurchaseDate);
            }
        }

        public string HomeOwnerNameOfRegisteredOwners
        {
            get => _dto?.HomeOwnerInfo?.NameOfRegisteredOwners;
            set
            {
                _dto.HomeOwnerInfo.NameOfRegisteredOwners = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => HomeOwnerNameOfRegisteredOwners);
            }
        }

        /// <summary>
        /// The setter requires a value, because value.Value throws InvalidOperationException for
        /// null. ItemsEdit2D is raised because the owned-percent row is built only while the answer
        /// is yes.
        /// </summary>
        public bool? HomeOwnerInfoIsPropertyCoOwned
        {
            get => _dto?.HomeOwnerInfo?.IsPropertyCoOwned;
            set
            {
                // A no answer clears the owned percent through its own property, so that field's
                // validation error removal and notification run too.
                _dto.HomeOwnerInfo.IsPropertyCoOwned = value.Value;
                if (!value.Value)
                    HomeOwnerOwnedPercent = null;
                RaisePropertyChanged(() => HomeOwnerInfoIsPropertyCoOwned);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal? HomeOwnerOwnedPercent
        {
            get => _dto?.HomeOwnerInfo?.OwnedPercent;
            set
            {
                _dto.HomeOwnerInfo.OwnedPercent = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => HomeOwnerOwnedPercent);
            }
        }

        /// <summary>
        /// Same shape as the co-owned question: a no answer clears the occupied-as-residence
        /// percent, and ItemsEdit2D is raised to add or drop that row.
        /// </summary>
        public bool? HomeOwnerInfoIncomeProducing
        {
            get => _dto?.HomeOwnerInfo?.IncomeProducing;
            set
            {
                _dto.HomeOwnerInfo.IncomeProducing = value.Value;
                if (!value.Value)
                {
                    HomeOwnerOccupiedAsPrincipalResidencePercent = null;
                }
                RaisePropertyChanged(() => HomeOwnerInfoIncomeProducing);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal? HomeOwnerOccupiedAsPrincipalResidencePercent
        {
            get => _dto?.HomeOwnerInfo?.OccupiedAsPrincipalResidencePercent;
            set
            {
                _dto.HomeOwnerInfo.OccupiedAsPrincipalResidencePercent = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => HomeOwnerOccupiedAsPrincipalResidencePercent);
            }
        }

        /// <summary>
        /// A no answer clears the acreage; the acreage row exists only while this answer is yes.
        /// </summary>
        public bool? HomeOwnerInfoLotSizeOver125Acres
        {
            get => _dto?.HomeOwnerInfo?.SizeOverLimitAcres;
            set
            {
                _dto.HomeOwnerInfo.SizeOverLimitAcres = value.Value;
                if (!value.Value)
                {
                    HomeOwnerSizeInAcres = null;
                }
                RaisePropertyChanged(() => HomeOwnerInfoLotSizeOver125Acres);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal? HomeOwnerSizeInAcres
        {
            get => _dto?.HomeOwnerInfo?.SizeInAcres;
            set
            {
                _dto.HomeOwnerInfo.SizeInAcres = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => HomeOwnerSizeInAcres);
            }
        }

        /// <summary>
        /// The listing and closing dates, appraised value and prices that follow have no rule in
        /// AddValidationRules, so their setters only store and notify.
        /// </summary>
        public DateTimeOffset? HomeOwnerListingEffectiveDate
        {
            get => _dto?.HomeOwnerInfo?.ListingEffectiveDate;
            set
            {
                _dto.HomeOwnerInfo.ListingEffectiveDate = value;
                RaisePropertyChanged(() => HomeOwnerListingEffectiveDate);
            }
        }

        public DateTimeOffset? HomeOwnerListingExpiryDate
        {
            get => _dto?.HomeOwnerInfo?.ListingExpiryDate;
            set
            {
                _dto.HomeOwnerInfo.ListingExpiryDate = value;
                RaisePropertyChanged(() => HomeOwnerListingExpiryDate);
            }
        }

        public DateTimeOffset? HomeOwnerClosingDate
        {
            get => _dto?.HomeOwnerInfo?.ClosingDate;
            set
            {
                _dto.HomeOwnerInfo.ClosingDate = value;
                RaisePropertyChanged(() => HomeOwnerClosingDate);
            }
        }

        public decimal? HomeOwnerAppraisedValue
        {
            get => _dto?.HomeOwnerInfo?.AppraisedValue;
            set
            {
                _dto.HomeOwnerInfo.AppraisedValue = value;
                RaisePropertyChanged(() => HomeOwnerAppraisedValue);
            }
        }

        public decimal? HomeOwnerSalePrice
        {
            get => _dto?.HomeOwnerInfo?.SalePrice;
            set
            {
                _dto.HomeOwnerInfo.SalePrice = value;
                RaisePropertyChanged(() => HomeOwnerSalePrice);
            }
        }

        public decimal? HomeOwnerListPrice
        {
            get => _dto?.HomeOwnerInfo?.ListPrice;
            set
            {
                _dto.HomeOwnerInfo.ListPrice = value;
                RaisePropertyChanged(() => HomeOwnerListPrice);
            }
        }

        public RenterPropertyInfo RenterInfo
        {
            get => _dto?.RenterInfo;
            set
            {
                _dto.RenterInfo = value;
                RaisePropertyChanged(() => RenterInfo);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> RenterIntentions
        {
            get => _renterIntentions;
            set
            {
                _renterIntentions = value;
                RaisePropertyChanged(() => RenterIntentions);
            }
        }

        /// <summary>
        /// Two rules share this key: one requires a value, and the other requires the value to
        /// parse as a non-negative number.
        /// </summary>
        public decimal? RenterInfoMonthlyRent
        {
            get => _dto?.RenterInfo?.MonthlyRent;
            set
            {
                _dto.RenterInfo.MonthlyRent = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoMonthlyRent);
            }
        }

        public AddressInfoViewModel RenterAddressInfoViewModel
        {
            get => _renterAddressInfo;
            set
            {
                _renterAddressInfo = value;
                RaisePropertyChanged(() => RenterAddressInfoViewModel);
            }
        }

        public int? RenterNumberOfRooms
        {
            get => _dto?.RenterInfo?.NumberOfRooms;
            set
            {
                _dto.RenterInfo.NumberOfRooms = value;
                RaisePropertyChanged(() => RenterNumberOfRooms);
            }
        }

        /// <summary>
        /// Non-nullable view of a DTO flag: == true turns a missing _dto or RenterInfo, or an unset
        /// flag, into false. The sold-property rows and rules all depend on it, hence the
        /// ItemsEdit2D raise.
        /// </summary>
        public bool RenterInfoDidOwnPropertyAndSellIn12Months
        {
            get => _dto?.RenterInfo?.DidOwnPropertyAndSellIn12Months == true;
            set
            {
                _dto.RenterInfo.DidOwnPropertyAndSellIn12Months = value;
                RaisePropertyChanged(() => RenterInfoDidOwnPropertyAndSellIn12Months);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// The getter reads through SoldProperty with ?., but the setter dereferences SoldProperty
        /// directly, so writing needs a SoldProperty on the current RenterInfo.
        /// </summary>
        public decimal? RenterInfoOriginalPurchasePrice
        {
            get => _dto?.RenterInfo?.SoldProperty?.OriginalPurchasePrice;
            set
            {
                _dto.RenterInfo.SoldProperty.OriginalPurchasePrice = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoOriginalPurchasePrice);
            }
        }

        public DateTimeOffset? RenterInfoOriginalPurchaseDate
        {
            get => _dto?.RenterInfo?.SoldProperty?.OriginalPurchaseDate;
            set
            {
                _dto.RenterInfo.SoldProperty.OriginalPurchaseDate = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoOriginalPurchaseDate);
            }
        }

        public string RenterInfoNameOfRegisteredOwners
        {
            get => _dto?.RenterInfo?.SoldProperty?.NameOfRegisteredOwners;
            set
            {
                _dto.RenterInfo.SoldProperty.NameOfRegisteredOwners = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoNameOfRegisteredOwners);
            }
        }

        /// <summary>
        /// A no answer sets RenterInfoOwnedPercent to null through its property before the rows are
        /// rebuilt.
        /// </summary>
        public bool RenterInfoIsPropertyCoOwned
        {
            get => _dto?.RenterInfo?.SoldProperty?.IsPropertyCoOwned == true;
            set
            {
                _dto.RenterInfo.SoldProperty.IsPropertyCoOwned = value;
                if (!value) RenterInfoOwnedPercent = null;
                RaisePropertyChanged(() => RenterInfoIsPropertyCoOwned);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal? RenterInfoOwnedPercent
        {
            get => _dto?.RenterInfo?.SoldProperty?.OwnedPercent;
            set
            {
                _dto.RenterInfo.SoldProperty.OwnedPercent = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoOwnedPercent);
            }
        }

        /// <summary>
        /// Unlike the nullable home-owner and destination percents, this percent is a plain
        /// decimal, so a no answer resets it to 0 instead of null.
        /// </summary>
        public bool RenterInfoIncomeProducing
        {
            get => _dto?.RenterInfo?.SoldProperty?.IncomeProducing == true;
            set
            {
                _dto.RenterInfo.SoldProperty.IncomeProducing = value;
                if (!value) RenterInfoOccupiedAsPrincipalResidencePercent = 0;
                RaisePropertyChanged(() => RenterInfoIncomeProducing);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Returns 0 when any link in the chain is null or the stored value is null, so the edit
        /// row typed as decimal never receives null.
        /// </summary>
        public decimal RenterInfoOccupiedAsPrincipalResidencePercent
        {
            get => _dto?.RenterInfo?.SoldProperty?.OccupiedAsPrincipalResidencePercent ?? 0;
            set
            {
                _dto.RenterInfo.SoldProperty.OccupiedAsPrincipalResidencePercent = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoOccupiedAsPrincipalResidencePercent);
            }
        }

        /// <summary>
        /// A no answer resets the acreage to 0; a yes answer makes the acreage row appear on the
        /// next rebuild.
        /// </summary>
        public bool RenterInfoLotSizeOver125Acres
        {
            get => _dto?.RenterInfo?.SoldProperty?.SizeOverLimitAcres == true;
            set
            {
                _dto.RenterInfo.SoldProperty.SizeOverLimitAcres = value;
                if (!value) RenterInfoSizeInAcres = 0;
                RaisePropertyChanged(() => RenterInfoLotSizeOver125Acres);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal RenterInfoSizeInAcres
        {
            get => _dto?.RenterInfo?.SoldProperty?.SizeInAcres ?? 0;
            set
            {
                _dto.RenterInfo.SoldProperty.SizeInAcres = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoSizeInAcres);
            }
        }

        /// <summary>
        /// Checked by two rules under this name, and both apply only while
        /// RenterInfoDidOwnPropertyAndSellIn12Months is true.
        /// </summary>
        public decimal? RenterInfoSalePrice
        {
            get => _dto?.RenterInfo?.SoldProperty?.SalePrice;
            set
            {
                _dto.RenterInfo.SoldProperty.SalePrice = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterInfoSalePrice);
            }
        }

        /// <summary>
        /// Closing date of the sold property. The RenterClosingDate rule requires it once the
        /// sold-property answer is yes.
        /// </summary>
        public DateTimeOffset? RenterClosingDate
        {
            get => _dto?.RenterInfo?.SoldProperty?.ClosingDate;
            set
            {
                _dto.RenterInfo.SoldProperty.ClosingDate = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => RenterClosingDate);
            }
        }

        public DestinationPropertyInfo DestinationPropertyInfo
        {
            get => _dto?.DestinationPropertyInfo;
            set
            {
                _dto.DestinationPropertyInfo = value;
                RaisePropertyChanged(() => DestinationPropertyInfo);
            }
        }

        public AddressInfoViewModel DestinationAddressInfoViewModel
        {
            get => _destinationAddressInfo;
            set
            {
                _destinationAddressInfo = value;
                RaisePropertyChanged(() => DestinationAddressInfoViewModel);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> DestinationIntentions
        {
            get => _destinationIntentions;
            set
            {
                _destinationIntentions = value;
                RaisePropertyChanged(() => DestinationIntentions);
            }
        }

        /// <summary>
        /// Turning the flag off clears the description through its property, so a description typed
        /// under the other intention does not survive a switch to a different one.
        /// </summary>
        public bool IsOtherDestionationIntension
        {
            get => _isOtherDestionationIntension;
            set
            {
                _isOtherDestionationIntension = value;
                if (!value)
                    DestinationDescription = null;
                RaisePropertyChanged(() => IsOtherDestionationIntension);
            }
        }

        /// <summary>
        /// Leaving the rent intention clears the destination rent and the co-rented answer through
        /// their properties.
        /// </summary>
        public bool IsRentPropertyDestionationIntension
        {
            get => _isRentPropertyDestionationIntension;
            set
            {
                _isRentPropertyDestionationIntension = value;
                if (!value)
                {
                    DestinationMonthlyRent = null;
                    DestinationIsPropertyCoRented = null;
                }

                RaisePropertyChanged(() => IsRentPropertyDestionationIntension);
            }
        }

        /// <summary>
        /// The purchase fields are cleared only when neither the purchase nor the return intention
        /// is on, because the rules for the return intention read the same fields.
        /// </summary>
        public bool IsPurchaseResidanceDestionationIntension
        {
            get => _isPurchaseResidanceDestionationIntension;
            set
            {
                _isPurchaseResidanceDestionationIntension = value;
                // The DestinationIntentions callback sets IsReturnToOwnedResidenceIntension before
                // this flag. Selecting the return intention makes return true first, so this
                // branch sees return on and keeps the values. Selecting the rent intention makes
                // both false and clears them.
                if (!value && !IsReturnToOwnedResidenceIntension)
                {
                    DestinationPurchasePrice = null;
                    DestinationClosingDate = null;
                    DestinationPropertyInfoIsPropertyCoOwned = null;
                    DestinationOwnedPercent = null;
                    IsDestinationIncomeProducing = null;
                    DestinationOccupiedAsPrincipalResidencePercent = null;
                    DestinationPropertySizeOverLimitAcres = null;
                    DestinationSizeInAcres = null;
                }
                RaisePropertyChanged(() => IsPurchaseResidanceDestionationIntension);
            }
        }

        /// <summary>
        /// Does no clearing of its own. It gates the purchase clearing above, the return-intention
        /// rules and the destination address check in Validate.
        /// </summary>
        public bool IsReturnToOwnedResidenceIntension
        {
            get => _isReturnToOwnedResidenceIntension;
            set
            {
                _isReturnToOwnedResidenceIntension = value;
                RaisePropertyChanged(() => IsReturnToOwnedResidenceIntension);
            }
        }

        /// <summary>
        /// The DestinationPurchasePrice rule requires this field while the return intention is on.
        /// </summary>
        public decimal? DestinationPurchasePrice
        {
            get => _dto?.DestinationPropertyInfo?.PurchasePrice;
            set
            {
                _dto.DestinationPropertyInfo.PurchasePrice = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => DestinationPurchasePrice);
            }
        }

        /// <summary>
        /// Not validated. It is cleared when the rent intention is dropped.
        /// </summary>
        public decimal? DestinationMonthlyRent
        {
            get => _dto?.DestinationPropertyInfo?.MonthlyRent;
            set
            {
                _dto.DestinationPropertyInfo.MonthlyRent = value;
                RaisePropertyChanged(() => DestinationMonthlyRent);
            }
        }

        public bool? DestinationIsPropertyCoRented
        {
            get => _dto?.DestinationPropertyInfo?.IsPropertyCoRented;
            set
            {
                _dto.DestinationPropertyInfo.IsPropertyCoRented = value;
                RaisePropertyChanged(() => DestinationIsPropertyCoRented);
            }
        }

        public DateTimeOffset? DestinationClosingDate
        {
            get => _dto?.DestinationPropertyInfo?.ClosingDate;
            set
            {
                _dto.DestinationPropertyInfo.ClosingDate = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => DestinationClosingDate);
            }
        }

        /// <summary>
        /// The DestinationDescription rule requires this field while the other intention is
        /// selected.
        /// </summary>
        public string DestinationDescription
        {
            get => _dto?.DestinationPropertyInfo?.Description;
            set
            {
                _dto.DestinationPropertyInfo.Description = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => DestinationDescription);
            }
        }

        /// <summary>
        /// Nullable on both sides, so null is accepted: only an explicit no clears the owned
        /// percent, and null leaves it as it is.
        /// </summary>
        public bool? DestinationPropertyInfoIsPropertyCoOwned
        {
            get => _dto?.DestinationPropertyInfo?.IsPropertyCoOwned;
            set
            {
                _dto.DestinationPropertyInfo.IsPropertyCoOwned = value;
                if (value.HasValue && !value.Value)
                    DestinationOwnedPercent = null;
                RaisePropertyChanged(() => DestinationPropertyInfoIsPropertyCoOwned);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal? DestinationOwnedPercent
        {
            get => _dto?.DestinationPropertyInfo?.OwnedPercent;
            set
            {
                _dto.DestinationPropertyInfo.OwnedPercent = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => DestinationOwnedPercent);
            }
        }

        /// <summary>
        /// Same rule as the co-owned answer: an explicit no clears the occupied percent, while null
        /// keeps it.
        /// </summary>
        public bool? IsDestinationIncomeProducing
        {
            get => _dto?.DestinationPropertyInfo?.IncomeProducing;
            set
            {
                _dto.DestinationPropertyInfo.IncomeProducing = value;
                if (value.HasValue && !value.Value)
                    DestinationOccupiedAsPrincipalResidencePercent = null;
                RaisePropertyChanged(() => IsDestinationIncomeProducing);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal? DestinationOccupiedAsPrincipalResidencePercent
        {
            get => _dto?.DestinationPropertyInfo?.OccupiedAsPrincipalResidencePercent;
            set
            {
                _dto.DestinationPropertyInfo.OccupiedAsPrincipalResidencePercent = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => DestinationOccupiedAsPrincipalResidencePercent);
            }
        }

        /// <summary>
        /// An explicit no clears the acreage; null keeps it, and the acreage row needs an explicit
        /// yes.
        /// </summary>
        public bool? DestinationPropertySizeOverLimitAcres
        {
            get => _dto?.DestinationPropertyInfo?.SizeOverLimitAcres;
            set
            {
                _dto.DestinationPropertyInfo.SizeOverLimitAcres = value;
                if (value.HasValue && !value.Value)
                    DestinationSizeInAcres = null;
                RaisePropertyChanged(() => DestinationPropertySizeOverLimitAcres);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public decimal? DestinationSizeInAcres
        {
            get => _dto?.DestinationPropertyInfo?.SizeInAcres;
            set
            {
                _dto.DestinationPropertyInfo.SizeInAcres = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => DestinationSizeInAcres);
            }
        }

        public AddressInfoViewModel MailingAddressInfoViewModel
        {
            get => _mailingAddressInfo;
            set
            {
                _mailingAddressInfo = value;
                RaisePropertyChanged(() => MailingAddressInfoViewModel);
            }
        }

        /// <summary>
        /// A yes answer replaces the mailing address with a new empty AddressInfo and rebuilds its
        /// view model; no or null keep the existing address. Either answer changes which mailing
        /// rows exist, hence the ItemsEdit2D raise.
        /// </summary>
        public bool? MailingAddressSameAsPrincipal
        {
            get => _dto?.MailingAddressSameAsPrincipal;
            set
            {
                _dto.MailingAddressSameAsPrincipal = value;
                // HasValue is tested first, so clearing the answer to null never touches the
                // stored address.
                if (value.HasValue && value.Value)
                {
                    _dto.MailingAddress = new AddressInfo();
                    // InitializeMailingAddress is awaited inside a thread-pool task, and the
                    // setter blocks on Wait until it ends. MailingAddressInfoViewModel is
                    // therefore already replaced when the notifications below go out.
                    Task.Run(async () => await InitializeMailingAddress()).Wait();
                }

                RaisePropertyChanged(() => MailingAddressSameAsPrincipal);
                RaisePropertyChanged(() => MailingAddressNotSameAsPrincipal);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Tri-state negation: true gives false, false gives true, and null stays null, which
        /// Validate treats as nothing to check.
        /// </summary>
        public bool? MailingAddressNotSameAsPrincipal => MailingAddressSameAsPrincipal == null ? (bool?)null : !MailingAddressSameAsPrincipal.Value;

        public AddressInfo MailingAddress
        {
            get => _dto.MailingAddress;
            set
            {
                _dto.MailingAddress = value;
                RaisePropertyChanged(() => MailingAddress);
            }
        }

        /// <summary>
        /// Rebuilt on every read, so each read returns new row objects; there is no cache to clear,
        /// only a property change to raise.
        /// </summary>
        public override IList<IList<IEditableTableViewItem>> ItemsRead2D => CreateItemsRead2D();

        /// <summary>
        /// Also rebuilt on every read, which is why so many setters raise it: the raise is what
        /// makes the view fetch rows that match the new answers.
        /// </summary>
        public override IList<IList<IEditableTableViewItem>> ItemsEdit2D => CreateItemsEdit2D();

        /// <summary>
        /// Opens a number picker titled with the room-number text, starting from the current count,
        /// or 0 when none is set.
        /// </summary>
        public IMvxCommand SetHomeOwnerRoomsNumberCommand => _setHomeOwnerRoomsNumberCommand ?? (_setHomeOwnerRoomsNumberCommand = new MvxCommand(() =>
        {
            // The picked number is written through the property rather than into the DTO, so the
            // change is notified.
            DialogService.ShowNumberPicker(TextSource.GetText("MOVEPROFILE_ROOMNUMBER"), HomeOwnerInfoNumberOfRooms ?? 0, 20, number =>
            {
                HomeOwnerInfoNumberOfRooms = number;
            });
        }));

        /// <summary>
        /// Date picker seeded with the current value. The first callback stores the picked date and
        /// the second sets the field to null, both through the property so validation errors are
        /// removed.
        /// </summary>
        public IMvxCommand SetHomeOwnerOriginalPurchaseDate => _setHomeOwnerOriginalPurchaseDate ?? (_setHomeOwnerOriginalPurchaseDate = new MvxCommand(() =>
        {
            DialogService.ShowDatePicker(HomeOwnerOriginalPurchaseDate, null, null, date =>
            {
                HomeOwnerOriginalPurchaseDate = date;
            }, () =>
            {
                HomeOwnerOriginalPurchaseDate = null;
            });
        }));

        /// <summary>
        /// Same shape as the home-owner date commands, but writing the sold property's purchase
        /// date.
        /// </summary>
        public IMvxCommand SetRenterInfoOriginalPurchaseDate => _setRenterInfoOriginalPurchaseDate ?? (_setRenterInfoOriginalPurchaseDate = new MvxCommand(() =>
        {
            DialogService.ShowDatePicker(RenterInfoOriginalPurchaseDate, null, null, date =>
            {
                RenterInfoOriginalPurchaseDate = date;
            }, () =>
            {
                RenterInfoOriginalPurchaseDate = null;
            });
        }));

        public IMvxCommand SetHomeOwnerListingEffectiveDate => _setHomeOwnerListingEffectiveDate ?? (_setHomeOwnerListingEffectiveDate = new MvxCommand(() =>
        {
            DialogService.ShowDatePicker(HomeOwnerListingEffectiveDate, null, null, date =>
            {
                HomeOwnerListingEffectiveDate = date;
            }, () =>
            {
                HomeOwnerListingEffectiveDate = null;
            });
        }));

        public IMvxCommand SetHomeOwnerListingExpiryDate => _setHomeOwnerListingExpiryDate ?? (_setHomeOwnerListingExpiryDate = new MvxCommand(() =>
        {
            DialogService.ShowDatePicker(HomeOwnerListingExpiryDate, null, null, date =>
            {
                HomeOwnerListingExpiryDate = date;
            }, () =>
            {
                HomeOwnerListingExpiryDate = null;
            });
        }));

        public IMvxCommand SetHomeOwnerClosingDate => _setHomeOwnerClosingDate ?? (_setHomeOwnerClosingDate = new MvxCommand(() =>
        {
            DialogService.ShowDatePicker(HomeOwnerClosingDate, null, null, date =>
            {
                HomeOwnerClosingDate = date;
            }, () =>
            {
                HomeOwnerClosingDate = null;
            });
        }));

        /// <summary>
        /// Same as SetHomeOwnerRoomsNumberCommand, but for the renter's room count.
        /// </summary>
        public IMvxCommand SetRenterNumberOfRoomsCommand => _setRenterNumberOfRoomsCommand ??
                                                            (_setRenterNumberOfRoomsCommand = new MvxCommand(() =>
                                                            {
                                                                // Null is shown as 0 in the picker; nothing is
                                                                // stored until the callback runs.
                                                                var value = RenterNumberOfRooms ?? 0;
                                                                DialogService.ShowNumberPicker(
                                                                    TextSource.GetText("MOVEPROFILE_ROOMNUMBER"),
                                                                    value, 20, number => { RenterNumberOfRooms = number; });
                                                            }));

        public IMvxCommand SetRenterClosingDate => _setRenterClosingDate ?? (_setRenterClosingDate = new MvxCommand(() =>
        {
            DialogService.ShowDatePicker(RenterClosingDate, null, null, date =>
            {
                RenterClosingDate = date;
            }, () =>
            {
                RenterClosingDate = null;
            });
        }));

        public IMvxCommand SetDestinationClosingDateCommand => _setDestinationClosingDateCommand ?? (_setDestinationClosingDateCommand = new MvxCommand(() =>
        {
            DialogService.ShowDatePicker(DestinationClosingDate, null, null, date =>
            {
                DestinationClosingDate = date;
            }, () =>
            {
                DestinationClosingDate = null;
            });
        }));

        /// <summary>
        /// Resolves the tooltip text and title each time it runs and awaits navigation to the
        /// tooltip screen.
        /// </summary>
        public IMvxAsyncCommand ViewMailingAddressTooltipCommand => _viewMailingAddressTooltipCommand ?? (_viewMailingAddressTooltipCommand = new MvxAsyncCommand(async () =>
        {
            var param = new TooltipParameter(TextSource.GetText("MOVEPROFILE_MAILINDADDRINSTR"), TextSource.GetText("MOVEPROFILE_MAILINGADDRESSGROUP"));
            await Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
        }));

        /// <summary>
        /// The parameter is built on every read of this property, but the command is created only
        /// on the first read, and its closure keeps that first parameter; parameters built later
        /// are discarded.
        /// </summary>
        public IMvxCommand ShowRoomNumberTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(
                    TextSource.GetText("MOVEPROFILE_ROOMNUMBERTOOLTIP"),
                    TextSource.GetText("MOVEPROFILE_ROOMNUMBER"));
                // Returns the Navigate task directly, so the async command completes when
                // navigation does.
                return _showRoomNumberTooltipCommand ?? (_showRoomNumberTooltipCommand = new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                }));
            }
        }

        /// <summary>
        /// Same caching as ShowRoomNumberTooltipCommand: the text resolved on the first read is the
        /// text shown.
        /// </summary>
        public IMvxCommand ShowAppraisedValueTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(
                    TextSource.GetText("MOVEPROFILE_APPRAISEDVALUETOOLTIP"),
                    TextSource.GetText("MOVEPROFILE_APPRAISEDVALUE"));
                return _showAppraisedValueTooltipCommand ?? (_showAppraisedValueTooltipCommand = new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                }));
            }
        }

        /// <summary>
        /// Same caching pattern, for the listing expiry date tooltip.
        /// </summary>
        public IMvxCommand ShowListingExpiryDateTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(
                    TextSource.GetText("MOVEPROFILE_LISTININGEXPIRYDATETOOLTIP"),
                    TextSource.GetText("MOVEPROFILE_LISTININGEXPIRYDATE"));
                return _showListingExpiryDateTooltipCommand ?? (_showListingExpiryDateTooltipCommand = new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                }));
            }
        }

        public IMvxCommand ShowListingDateTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(
                    TextSource.GetText("MOVEPROFILE_LISTININGDATETOOLTIP"),
                    TextSource.GetText("MOVEPROFILE_LISTININGDATE"));
                return _showListingDateTooltipCommand ?? (_showListingDateTooltipCommand = new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                }));
            }
        }

        public IMvxCommand ShowListPriceTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(
                    TextSource.GetText("MOVEPROFILE_LISTPRICETOOLTIP"),
                    TextSource.GetText("MOVEPROFILE_LISTPRICE"));
                return _showListPriceTooltipCommand ?? (_showListPriceTooltipCommand = new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                }));
            }
        }

        /// <summary>
        /// Registers every rule with the MvvmValidation validator under a property name. Each rule
        /// opens with a role or intention test that makes it pass when its section does not apply,
        /// so hidden sections yield no errors. The lambdas read the DTO when validation runs, not
        /// when they are added.
        /// </summary>
        public override void AddValidationRules()
        {
            // Home-owner rules pass outright for renters. An empty IntentionId, which is what the
            // hint item carries, fails here.
            Validator.AddRule("HomeOwnerIntentions",
                () => (RuleResult.Assert(_dto.IsRenter || !String.IsNullOrEmpty(_dto.HomeOwnerInfo.IntentionId), TextSource.GetText("MOVEPROFILE_INTENTIONREQUIRED"))));
            Validator.AddRule("HomeOwnerOriginalPurchasePrice",
                () => (RuleResult.Assert(_dto.IsRenter || _dto.HomeOwnerInfo.OriginalPurchasePrice.HasValue, TextSource.GetText("MOVEPROFILE_ORIGINALPRICEREQUIRED"))));
            Validator.AddRule("HomeOwnerOriginalPurchaseDate",
                () => (RuleResult.Assert(_dto.IsRenter || _dto.HomeOwnerInfo.OriginalPurchaseDate.HasValue, TextSource.GetText("MOVEPROFILE_ORIGINALDATEREQUIRED"))));
            Validator.AddRule("HomeOwnerNameOfRegisteredOwners",
                () => (RuleResult.Assert(_dto.IsRenter || !String.IsNullOrEmpty(_dto.HomeOwnerInfo.NameOfRegisteredOwners), TextSource.GetText("MOVEPROFILE_REGISTEREDOWNERSREQUIRED"))));
            // Passes when the property is not co-owned. Otherwise the percent must be present and
            // within 0 to 100 inclusive: co-owned with 120 fails, with 100 passes, and with no
            // value fails.
            Validator.AddRule("HomeOwnerOwnedPercent",
                () => (RuleResult.Assert(_dto.IsRenter ||
                                         _dto.HomeOwnerInfo.IsPropertyCoOwned == false ||
                                         (HomeOwnerOwnedPercent.HasValue && HomeOwnerOwnedPercent.Value >= 0 && HomeOwnerOwnedPercent <= 100), TextSource.GetText("MOVEPROFILE_PERCCOWNEDREQUIRED"))));
            // Same range check for the occupied-as-residence percent, gated on the
            // income-producing answer instead of co-ownership.
            Validator.AddRule("HomeOwnerOccupiedAsPrincipalResidencePercent",
                () => (RuleResult.Assert(_dto.IsRenter || _dto.HomeOwnerInfo.IncomeProducing == false ||
                                         (HomeOwnerOccupiedAsPrincipalResidencePercent.HasValue && HomeOwnerOccupiedAsPrincipalResidencePercent.Value >= 0 && HomeOwnerOccupiedAsPrincipalResidencePercent <= 100), TextSource.GetText("MOVEPROFILE_OCCUPIEDPERCREQUIRED"))));
            // SizeOverLimitAcres is negated inside ||, so on HomeOwnerInfo it is a plain bool.
            // When it is set, the acreage must have a value; there is no range check.
            Validator.AddRule("HomeOwnerSizeInAcres",
                () => (RuleResult.Assert(_dto.IsRenter || !_dto.HomeOwnerInfo.SizeOverLimitAcres || HomeOwnerSizeInAcres.HasValue, TextSource.GetText("MOVEPROFILE_NUMBERACRESREQUIRED"))));
            // Renter rules pass outright for home owners.
            Validator.AddRule("RenterIntentions",
                () => (RuleResult.Assert(!_dto.IsRenter || !String.IsNullOrEmpty(_dto.RenterInfo.IntentionId), TextSource.GetText("MOVEPROFILE_INTENTIONREQUIRED"))));
            Validator.AddRule("RenterInfoMonthlyRent",
                () => (RuleResult.Assert(!_dto.IsRenter || _dto.RenterInfo.MonthlyRent.HasValue, TextSource.GetText("MOVEPROFILE_MONTHRENTREQUIRED"))));
            // Second rule under the same key. The nullable rent is turned into text and parsed
            // back: -50 gives "-50", parses to -50 and fails. Null gives an empty string, which
            // does not parse, so a missing rent fails this rule as well as the one above.
            Validator.AddRule("RenterInfoMonthlyRent",
                () => (RuleResult.Assert(!_dto.IsRenter || (decimal.TryParse(RenterInfoMonthlyRent.ToString(), out decimal monthlyRent) && monthlyRent >= 0),
                    TextSource.GetText("_MOBILE_ENTERNONNEGATIVENUMBER"))));
            // Sold-property rules pass unless the renter answered yes to having sold a property;
            // after that answer each field is checked.
            Validator.AddRule("RenterInfoOriginalPurchasePrice",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months || _dto.RenterInfo.SoldProperty.OriginalPurchasePrice.HasValue, TextSource.GetText("MOVEPROFILE_ORIGINALPRICEREQUIRED"))));
            Validator.AddRule("RenterInfoOriginalPurchaseDate",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months || _dto.RenterInfo.SoldProperty.OriginalPurchaseDate.HasValue, TextSource.GetText("MOVEPROFILE_ORIGINALDATEREQUIRED"))));
            Validator.AddRule("RenterInfoNameOfRegisteredOwners",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months || !String.IsNullOrEmpty(_dto.RenterInfo.SoldProperty.NameOfRegisteredOwners), TextSource.GetText("MOVEPROFILE_REGISTEREDOWNERSREQUIRED"))));
            // Same 0 to 100 range as the home-owner rule, read through the sold property and
            // skipped when co-ownership is no.
            Validator.AddRule("RenterInfoOwnedPercent",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months ||
                                         _dto.RenterInfo.SoldProperty.IsPropertyCoOwned == false ||
                                         (RenterInfoOwnedPercent.HasValue && RenterInfoOwnedPercent.Value >= 0 && RenterInfoOwnedPercent <= 100), TextSource.GetText("MOVEPROFILE_PERCCOWNEDREQUIRED"))));
            // This percent is a non-nullable decimal that defaults to 0, so only the range is
            // checked: 0 passes and 150 fails.
            Validator.AddRule("RenterInfoOccupiedAsPrincipalResidencePercent",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months ||
                                         _dto.RenterInfo.SoldProperty.IncomeProducing == false ||
                                         (RenterInfoOccupiedAsPrincipalResidencePercent >= 0 && RenterInfoOccupiedAsPrincipalResidencePercent <= 100), TextSource.GetText("MOVEPROFILE_OCCUPIEDPERCREQUIRED"))));
            Validator.AddRule("RenterInfoSizeInAcres",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months || !_dto.RenterInfo.SoldProperty.SizeOverLimitAcres, TextSource.GetText("MOVEPROFILE_NUMBERACRESREQUIRED"))));
            Validator.AddRule("RenterInfoSalePrice",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months || _dto.RenterInfo.SoldProperty.SalePrice.HasValue, TextSource.GetText("MOVEPROFILE_MONTHRENTREQUIRED"))));
            // Same parse-back check as the monthly rent rule, applied to the sale price, so a
            // negative price fails.
            Validator.AddRule("RenterInfoSalePrice",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months || ((decimal.TryParse(RenterInfoSalePrice.ToString(), out decimal oP) && oP >= 0)),
                TextSource.GetText("_MOBILE_ENTERNONNEGATIVENUMBER"))));
            Validator.AddRule("RenterClosingDate",
                () => (RuleResult.Assert(!_dto.IsRenter || !_dto.RenterInfo.DidOwnPropertyAndSellIn12Months || _dto.RenterInfo.SoldProperty.ClosingDate.HasValue, TextSource.GetText("MOVEPROFILE_CLOSEDATEREQUIRED"))));
            // Passes unless the other intention is on; under it, the description must be
            // non-empty.
            Validator.AddRule("DestinationDescription",
                () => (RuleResult.Assert(!IsOtherDestionationIntension || !String.IsNullOrEmpty(_dto.DestinationPropertyInfo.Description), TextSource.GetText("MOVEPROFILE_DESTDESCRIPTIONREQUIRED"))));
            // These rules apply only while IsReturnToOwnedResidenceIntension is on; under any
            // other intention they pass.
            Validator.AddRule("DestinationPurchasePrice",
                () => (RuleResult.Assert(!IsReturnToOwnedResidenceIntension || _dto.DestinationPropertyInfo.PurchasePrice.HasValue, TextSource.GetText("MOVEPROFILE_PURCHPRICEREQUIRED"))));
            Validator.AddRule("DestinationClosingDate",
                () => (RuleResult.Assert(!IsReturnToOwnedResidenceIntension || _dto.DestinationPropertyInfo.ClosingDate.HasValue, TextSource.GetText("MOVEPROFILE_CLOSEDATEREQUIRED"))));
            // != true treats a null co-owned answer like no, so only an explicit yes requires a
            // percent within 0 to 100.
            Validator.AddRule("DestinationOwnedPercent",
                () => (RuleResult.Assert(!IsReturnToOwnedResidenceIntension || _dto.DestinationPropertyInfo.IsPropertyCoOwned != true ||
                                         (DestinationOwnedPercent.HasValue && DestinationOwnedPercent.Value >= 0 && DestinationOwnedPercent <= 100), TextSource.GetText("MOVEPROFILE_PERCCOWNEDREQUIRED"))));
            Validator.AddRule("DestinationOccupiedAsPrincipalResidencePercent",
                () => (RuleResult.Assert(!IsReturnToOwnedResidenceIntension || _dto.DestinationPropertyInfo.IncomeProducing != true ||
                                         (DestinationOccupiedAsPrincipalResidencePercent.HasValue && DestinationOccupiedAsPrincipalResidencePercent.Value >= 0 && DestinationOccupiedAsPrincipalResidencePercent <= 100), TextSource.GetText("MOVEPROFILE_OCCUPIEDPERCREQUIRED"))));
            // Acreage is required only when the over-limit answer is present and yes; null or no
            // pass.
            Validator.AddRule("DestinationSizeInAcres",
                () => (RuleResult.Assert(!IsReturnToOwnedResidenceIntension || !_dto.DestinationPropertyInfo.SizeOverLimitAcres.HasValue || !_dto.DestinationPropertyInfo.SizeOverLimitAcres.Value || DestinationSizeInAcres != null, TextSource.GetText("MOVEPROFILE_NUMBERACRESREQUIRED"))));
            // Under the purchase intention nothing is required; a percent is range-checked only
            // when both the co-owned answer and the percent have values. Co-owned yes with 120
            // fails, and yes with no percent passes.
            Validator.AddRule("DestinationOwnedPercent",
                () => (RuleResult.Assert(!IsPurchaseResidanceDestionationIntension || !_dto.DestinationPropertyInfo.IsPropertyCoOwned.HasValue ||
                                         !DestinationOwnedPercent.HasValue || (DestinationOwnedPercent.Value >= 0 && DestinationOwnedPercent <= 100), TextSource.GetText("MOVEPROFILE_PERCCOWNEDREQUIRED"))));
            // Same optional range check for the occupied percent under the purchase intention.
            Validator.AddRule("DestinationOccupiedAsPrincipalResidencePercent",
                () => (RuleResult.Assert(!IsPurchaseResidanceDestionationIntension || !_dto.DestinationPropertyInfo.IncomeProducing.HasValue ||
                                         !DestinationOccupiedAsPrincipalResidencePercent.HasValue || (DestinationOccupiedAsPrincipalResidencePercent.Value >= 0 && DestinationOccupiedAsPrincipalResidencePercent <= 100), TextSource.GetText("MOVEPROFILE_OCCUPIEDPERCREQUIRED"))));
        }

        /// <summary>
        /// Releases the five subscriptions taken in the constructor, then runs the base teardown;
        /// after this the selection handlers no longer run.
        /// </summary>
        public override void ViewDestroy()
        {
            Messenger.Unsubscribe<MoveProfileSelectIntentionMessage>(_tokenSelectedIntention);
            Messenger.Unsubscribe<MoveProfileHomeOwnerSelectedCountryIdMessage>(_tokenSelectedHomeOwnerCountryId);
            Messenger.Unsubscribe<MoveProfileRenterSelectedCountryIdMessage>(_tokenSelectedRenterCountryId);
            Messenger.Unsubscribe<MoveProfileMailingAddressSelectedCountryIdMessage>(_tokenSelectMailingCountryId);
            Messenger.Unsubscribe<MoveProfileDestinationDetailsSelectedCountryIdMessage>(_tokenSelectDestinationCountryId);
            base.ViewDestroy();
        }

        /// <summary>
        /// Stores the intention picked on the selection screen as DestinationIntentions.Selected
        /// and rebuilds the edit rows so the destination section matches it. DestinationIntentions
        /// must already exist, so RefreshData has to have run.
        /// </summary>
        void OnSelectedMessage(MoveProfileSelectIntentionMessage message)
        {
            if (message != null)
            {
                DestinationIntentions.Selected = message.SelectedItem;
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Selects the country whose Id matches the message. First throws InvalidOperationException
        /// when no country has that Id, so the message must carry an Id from the shared country
        /// list.
        /// </summary>
        void OnSelectedHomeOwnerCountry(MoveProfileHomeOwnerSelectedCountryIdMessage message)
        {
            if (message != null)
            {
                AddressInfoAddressViewModel.Countries.Selected = AddressInfoAddressViewModel.Countries.First(c => c.Id == message.CountryId);
                // Notifies every property of the address view model, then rebuilds the edit rows
                // so the country row shows the new title.
                AddressInfoAddressViewModel.RaiseAllPropertiesChanged();
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Same as OnSelectedHomeOwnerCountry, applied to the sold-property address view model.
        /// </summary>
        void OnSelectedRenterCountry(MoveProfileRenterSelectedCountryIdMessage message)
        {
            if (message != null)
            {
                RenterAddressInfoViewModel.Countries.Selected = RenterAddressInfoViewModel.Countries.First(c => c.Id == message.CountryId);
                RenterAddressInfoViewModel.RaiseAllPropertiesChanged();
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Same as OnSelectedHomeOwnerCountry, applied to the mailing address view model.
        /// </summary>
        void OnSelectedMailingCountry(MoveProfileMailingAddressSelectedCountryIdMessage message)
        {
            if (message != null)
            {
                MailingAddressInfoViewModel.Countries.Selected = MailingAddressInfoViewModel.Countries.First(c => c.Id == message.CountryId);
                MailingAddressInfoViewModel.RaiseAllPropertiesChanged();
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Same as OnSelectedHomeOwnerCountry, applied to the destination address view model.
        /// </summary>
        void OnSelectDestinationCountry(MoveProfileDestinationDetailsSelectedCountryIdMessage message)
        {
            if (message != null)
            {
                DestinationAddressInfoViewModel.Countries.Selected = DestinationAddressInfoViewModel.Countries.First(c => c.Id == message.CountryId);
                DestinationAddressInfoViewModel.RaiseAllPropertiesChanged();
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Each check is stored in its own variable before they are combined, so every applicable
        /// address view model validates and records its errors even when an earlier check has
        /// already failed.
        /// </summary>
        public override bool Validate()
        {
            var isBasicValid = base.Validate();
            // The principal residence address applies to both roles and is always checked.
            var isPrincipalResidenceValid = AddressInfoAddressViewModel.Validate();
            // The sold-property address counts only for a renter who answered yes to having sold;
            // otherwise it is treated as valid without being run.
            var isRenterInfoValid = IsRenter && RenterInfoDidOwnPropertyAndSellIn12Months ? RenterAddressInfoViewModel.Validate() : true;
            // A null answer is valid, same-as-principal is valid, and a different mailing address
            // runs the mailing view model's validation.
            var isMailingAddressValid = MailingAddressNotSameAsPrincipal == null ? true : MailingAddressNotSameAsPrincipal.Value ? MailingAddressInfoViewModel.Validate() : true;
            // || short-circuits, so the destination address is validated only under the return
            // intention.
            var isDestinationInfoValid = !IsReturnToOwnedResidenceIntension || DestinationAddressInfoViewModel.Validate();
            // Walks a freshly built set of edit rows; the ItemsEdit2D raise after it then makes
            // the view fetch the rows again.
            RaiseValidationProperties();
            RaisePropertyChanged(() => ItemsEdit2D);
            return isBasicValid && isPrincipalResidenceValid && isRenterInfoValid && isMailingAddressValid && isDestinationInfoValid;
        }

        /// <summary>
        /// Asks each ValidatedItemModel in every section to re-raise its validation properties.
        /// ItemsEdit2D builds new rows on each read, so this touches a fresh set, and it is null
        /// before RefreshData finishes, which foreach cannot iterate.
        /// </summary>
        public void RaiseValidationProperties()
        {
            foreach (var viewItem in ItemsEdit2D)
            {
                // Only rows of type ValidatedItemModel are touched; other rows are skipped by
                // OfType.
                foreach (var val in viewItem.OfType<ValidatedItemModel>())
                {
                    val.RaiseValidationProperties();
                }
            }
        }

        /// <summary>
        /// Loads the dictionaries, then builds the lists and the four address view models over the
        /// DTO. Until it ends CreateItemsEdit2D returns null.
        /// </summary>
        public override async Task RefreshData(bool isEditable)
        {
            // The profile is saved with only the current role's section (see
            // MoveProfileService), so the other role gets an empty one to switch to.
            _dto.HomeOwnerInfo = _dto.HomeOwnerInfo ?? new HomeOwnerPropertyInfo();
            _dto.RenterInfo = _dto.RenterInfo ?? new RenterPropertyInfo();

            // Countries are converted to string models once and shared by all four address view
            // models; the intention dictionaries are awaited one after another.
            _countries = (await DictionaryService.Get(DictionaryConstants.Countries)).Select(d => new DictionaryItemStringModel(d)).ToList();
            // Raw items are kept in fields, unlike the destination ones, because the IsRenter
            // setter rebuilds the role lists later.
            _homeOwnerIntentionsDto = await DictionaryService.Get(DictionaryConstants.HomeOwnerIntentsions);
            _renterIntentionsDto = await DictionaryService.Get(DictionaryConstants.RenterIntensions);
            var destinationIntentions = await DictionaryService.Get(DictionaryConstants.DestionationIntensions);

            // InitializePrincipleResidenceTypes reads _dto.IsRenter to pick the starting role.
            // Both intention lists are built regardless of role, so either one is ready when the
            // role switches.
            InitializePrincipleResidenceTypes();
            InitializeHomeOwnerItems(_homeOwnerIntentionsDto);
            InitializeRenterItems(_renterIntentionsDto);

            // Each address view model wraps one AddressInfo from the DTO with the shared countries
            // and is awaited before the next one is built.
            AddressInfoAddressViewModel = new AddressInfoViewModel(_dto.PrincipalResidence, _countries, this, false);
            await AddressInfoAddressViewModel.Initialize();
            // Reads RenterInfo.SoldProperty.PropertyAddress, so SoldProperty must be non-null
            // here, even for a home owner.
            RenterAddressInfoViewModel = new AddressInfoViewModel(_dto.RenterInfo.SoldProperty.PropertyAddress, _countries, this, false);
            await RenterAddressInfoViewModel.Initialize();
            // Builds MailingAddressInfoViewModel, first blanking the mailing address when it is
            // marked same as principal.
            await InitializeMailingAddress();
            // Needs DestinationPropertyInfo to exist; unlike the two role sections, it is not
            // created when missing.
            DestinationAddressInfoViewModel = new AddressInfoViewModel(_dto.DestinationPropertyInfo.PropertyAddress, _countries, this, false);
            await DestinationAddressInfoViewModel.Initialize();

            // The intention decides which destination rows apply; a new one drops the errors of
            // the rows it hides.
            DestinationIntentions = new SelectableListModel<DictionaryItemStringModel>(destinationIntentions.Select(d => new DictionaryItemStringModel(d)), intention =>
            {
                _dto.DestinationPropertyInfo.IntentionId = intention.Id;
                // Order matters: the return flag is set before the purchase flag because the
                // purchase setter keeps its fields only while the return flag is on.
                IsReturnToOwnedResidenceIntension = intention.Id == ReturnIntension;
                IsPurchaseResidanceDestionationIntension = intention.Id == PurchaseResidanceIntension;
                IsRentPropertyDestionationIntension = intention.Id == RentPropertyIntension;
                IsOtherDestionationIntension = intention.Id == OtherIntension;
                RemoveDestinationValidationErrors();
            });
            // The hint goes in after construction at index 0, which is the item the fallback below
            // picks.
            DestinationIntentions.Insert(0, new DictionaryItemStringModel(EmptyValueKey, EmptyValue));
            // An intention missing from the dictionary shows as the hint.
            DestinationIntentions.Selected = DestinationIntentions.FirstOrDefault(x => x.Id == _dto.DestinationPropertyInfo.IntentionId) ?? DestinationIntentions[0];

            // Set before the raises, so the ItemsEdit2D read they trigger builds rows instead of
            // returning null.
            _receivedData = true;
            // Only the collection the view is showing is raised; RaiseAllPropertiesChanged then
            // refreshes every other binding.
            if (isEditable)
            {
                RaisePropertyChanged(() => ItemsEdit2D);
            }
            else
            {
                RaisePropertyChanged(() => ItemsRead2D);
            }
            // Also re-raises ItemsEdit2D and ItemsRead2D, so both row sets are rebuilt once more
            // after the targeted raise.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Item Ids are the upper-cased localized labels, so the selection callback and the initial
        /// lookup recompute the same text to recognize each role.
        /// </summary>
        void InitializePrincipleResidenceTypes()
        {
            var items = new List<DictionaryItemStringModel>()
            {
                new DictionaryItemStringModel(TextSource.GetText("MOVEPROFILE_HOMEOWNER").ToUpper(), TextSource.GetText("MOVEPROFILE_HOMEOWNER")),
                new DictionaryItemStringModel(TextSource.GetText("MOVEPROFILE_RENTER").ToUpper(), TextSource.GetText("MOVEPROFILE_RENTER")),
            };
            PrincipleResidenceTypes = new SelectableListModel<DictionaryItemStringModel>(items, r =>
            {
                // Any selection other than the renter item, including the home-owner item, makes
                // the profile a home owner through the IsRenter setter.
                IsRenter = r.Id == TextSource.GetText("MOVEPROFILE_RENTER").ToUpper();
            });
            var name = _dto.IsRenter ? TextSource.GetText("MOVEPROFILE_RENTER") : TextSource.GetText("MOVEPROFILE_HOMEOWNER");
            // Picks the item for the DTO's current role by the same upper-cased text used to build
            // the Ids.
            PrincipleResidenceTypes.Selected = PrincipleResidenceTypes.FirstOrDefault(x => x.Id == name.ToUpper());
        }

        /// <summary>
        /// Builds the home-owner intention list from dictionary items, inserts the hint first, and
        /// selects the stored intention, or the hint when none is stored. A stored Id that matches
        /// no item yields null from FirstOrDefault.
        /// </summary>
        void InitializeHomeOwnerItems(IEnumerable<Services.DTO.Dictionary.DictionaryItem> intentions)
        {
            var intention = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);
            // A null collection stays null through ?.; no dictionary call is made here.
            var intentionsModel = intentions?.Select(d => new DictionaryItemStringModel(d));

            HomeOwnerIntentions = new SelectableListModel<DictionaryItemStringModel>(intentionsModel, hoi =>
            {
                // The callback writes only the Id back to the DTO, never the title.
                _dto.HomeOwnerInfo.IntentionId = hoi.Id;
            });
            // Inserted after construction, so the hint sits first without coming from the
            // dictionary.
            HomeOwnerIntentions.Insert(0, intention);
            // An empty or null stored Id selects the hint by its EmptyValueKey.
            HomeOwnerIntentions.Selected = !string.IsNullOrEmpty(_dto.HomeOwnerInfo.IntentionId)
                              ? HomeOwnerIntentions.FirstOrDefault(x => x.Id == _dto.HomeOwnerInfo.IntentionId)
                              //select the default value
                              : HomeOwnerIntentions.FirstOrDefault(x => x.Id == EmptyValueKey);
        }

        /// <summary>
        /// Mirror of InitializeHomeOwnerItems for the renter role, writing RenterInfo.IntentionId
        /// from its callback.
        /// </summary>
        void InitializeRenterItems(IEnumerable<Services.DTO.Dictionary.DictionaryItem> intentions)
        {
            var intention = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);
            var intentionsModel = intentions?.Select(d => new DictionaryItemStringModel(d));

            RenterIntentions = new SelectableListModel<DictionaryItemStringModel>(intentionsModel, hoi =>
            {
                _dto.RenterInfo.IntentionId = hoi.Id;
            });
            RenterIntentions.Insert(0, intention);
            RenterIntentions.Selected = !string.IsNullOrEmpty(_dto.RenterInfo.IntentionId)
                ? RenterIntentions.FirstOrDefault(x => x.Id == _dto.RenterInfo.IntentionId)
                //select the default value
                : RenterIntentions.FirstOrDefault(x => x.Id == EmptyValueKey);
        }

        /// <summary>
        /// Shared by RefreshData and the MailingAddressSameAsPrincipal setter. A yes answer
        /// replaces the stored mailing address with a new empty one; no or null keep it. In every
        /// case a new view model is built over whatever _dto.MailingAddress now is.
        /// </summary>
        async Task InitializeMailingAddress()
        {
            // Nested checks: a null answer and a no answer both skip the reset.
            if (_dto.MailingAddressSameAsPrincipal.HasValue)
            {
                if (_dto.MailingAddressSameAsPrincipal.Value)
                {
                    _dto.MailingAddress = new AddressInfo();
                }
            }
            // A new view model is built each time rather than the old one being updated, so rows
            // built before this point still refer to the old one until ItemsEdit2D is read again.
            MailingAddressInfoViewModel =
                new AddressInfoViewModel(_dto.MailingAddress, _countries, this, false);
            await MailingAddressInfoViewModel.Initialize();
        }

        /// <summary>
        /// Called from the destination intention callback. It clears the destination address
        /// errors, removes the errors of five destination fields by name, then publishes a message
        /// about this model.
        /// </summary>
        void RemoveDestinationValidationErrors()
        {
            // Errors are cleared wholesale on the address view model, but removed field by field
            // on this one.
            DestinationAddressInfoViewModel.ValidationErrors.Clear();
            RemoveValidationError(1, nameof(DestinationClosingDate));
            RemoveValidationError(1, nameof(DestinationPurchasePrice));
            RemoveValidationError(1, nameof(DestinationSizeInAcres));
            RemoveValidationError(1, nameof(DestinationOccupiedAsPrincipalResidencePercent));
            RemoveValidationError(1, nameof(DestinationOwnedPercent));
            // Publishes a MoveProfileValidationMessage carrying this model with IsRemovedIcon set.
            Messenger.Publish(new MoveProfileValidationMessage(this)
            {
                IsRemovedIcon = true
            });
        }

        /// <summary>
        /// Turns a tri-state answer into read-mode text: null gives null, false gives the no label,
        /// and true gives the yes label.
        /// </summary>
        string GetAnwser(bool? prop)
        {
            if (prop == null)
            {
                return null;
            };

            if (!prop.Value)
            {
                return TextSource.GetText("MOVEPROFILE_NOLBL");
            }

            return TextSource.GetText("MOVEPROFILE_YESLBL");
        }

        /// <summary>
        /// Opens the intention screen with the current selection's Id. This model learns of a new
        /// choice only through OnSelectedMessage.
        /// </summary>
        public IMvxCommand IntentionClickCommand
        {
            get
            {
                return _intentionClickCommand ?? (_intentionClickCommand = new MvxCommand(() =>
                {
                    Navigator.Navigate<SelectIntentionViewModel, MoveProfileSelectedParameter>(new MoveProfileSelectedParameter
                    {
                        Id = DestinationIntentions.Selected.Id,
                    });
                }));
            }
        }

        /// <summary>
        /// Opens the country screen with the principal residence's current country and
        /// IsHomeOwnerCountry set. Renter rows use this command too, because both roles share the
        /// principal residence address view model.
        /// </summary>
        public IMvxCommand HomeOwnerCountryClickCommand
        {
            get
            {
                return _homeOwnerCountryClickCommand ?? (_homeOwnerCountryClickCommand = new MvxCommand(() =>
                {
                    Navigator.Navigate<SelectCountryViewModel, MoveProfileSelectedParameter>(new MoveProfileSelectedParameter
                    {
                        Id = AddressInfoAddressViewModel.Countries.Selected.Id,
                        IsHomeOwnerCountry = true
                    });
                }));
            }
        }

        /// <summary>
        /// Same as the home-owner country command, for the sold-property address, flagged
        /// IsRenterCountry.
        /// </summary>
        public IMvxCommand RenterCountryClickCommand
        {
            get
            {
                return _renterCountryClickCommand ?? (_renterCountryClickCommand = new MvxCommand(() =>
                {
                    Navigator.Navigate<SelectCountryViewModel, MoveProfileSelectedParameter>(new MoveProfileSelectedParameter
                    {
                        Id = RenterAddressInfoViewModel.Countries.Selected.Id,
                        IsRenterCountry = true
                    });
                }));
            }
        }

        /// <summary>
        /// Same pattern for the mailing address, flagged IsMailingAddressCountry.
        /// </summary>
        public IMvxCommand MailingAddressCountryClickCommand
        {
            get
            {
                return _mailingCountryClickCommand ?? (_mailingCountryClickCommand = new MvxCommand(() =>
                {
                    Navigator.Navigate<SelectCountryViewModel, MoveProfileSelectedParameter>(new MoveProfileSelectedParameter
                    {
                        Id = MailingAddressInfoViewModel.Countries.Selected.Id,
                        IsMailingAddressCountry = true
                    });
                }));
            }
        }

        /// <summary>
        /// Same pattern for the destination address, flagged IsDestinationDetailsCountry.
        /// </summary>
        public IMvxCommand DestinationCountryClickCommand
        {
            get
            {
                return _destinationCountryClickCommand ?? (_destinationCountryClickCommand = new MvxCommand(() =>
                {
                    Navigator.Navigate<SelectCountryViewModel, MoveProfileSelectedParameter>(new MoveProfileSelectedParameter
                    {
                        Id = DestinationAddressInfoViewModel.Countries.Selected.Id,
                        IsDestinationDetailsCountry = true
                    });
                }));
            }
        }

        /// <summary>
        /// Builds the read-only rows as one flat list. Each row carries a GroupId, and
        /// CreateItemsRead2D turns each distinct GroupId into one section. Only the current role's
        /// block is included, and optional rows appear only when their controlling answer is yes.
        /// Values are passed as lambdas rather than computed here.
        /// </summary>
        List<ItemBase> CreateItemsRead()
        {
            // Group 0 holds origin and destination; group 1 holds the role question, whose row
            // carries the principal residence group title.
            var result = new List<ItemBase>()
            {
                new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_ORIGIN"),
                    () => OriginLocation),
                new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_DESTINATION"),
                    () => DestinationLocation),
                new ItemReadSimple(1, TextSource.GetText("_MOBILE_AREYOUHOMEOWNERORRENTER"),
                    () => PrincipleResidenceTypes.Selected.Title, null, null, TextSource.GetText("MOVEPROFILE_PRINCIPALRESIDENCEGROUP")),
            };
            // Home-owner block, groups 2 to 10. Money uses the "C2" format of the current culture,
            // so 1234.5 shows as 1,234.50 with that culture's currency symbol. Dates use
            // "dd'/'MM'/'yyyy", whose quoted slashes stay literal whatever the culture's date
            // separator.
            var resultHomeOwner = new List<ItemBase>()
            {
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                    () => AddressInfoAddressViewModel?.Countries?.Selected?.Title),
                new ItemReadSimple(2, TextSource.GetText("_MOBILE_PROVINCE"),
                    () => AddressInfoAddressViewModel?.Provincies?.Selected?.Title),
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_CITY"),
                    () => AddressInfoAddressViewModel?.City),
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                    () => AddressInfoAddressViewModel?.Address),
                new ItemReadSimple(2, TextSource.GetText("_MOBILE_POSTALCODE"),
                    () => AddressInfoAddressViewModel?.PostalCode),
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_DESTINTENTION"),
                    () => HomeOwnerIntentions.Selected.Title),
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_ROOMNUMBER"),
                    () => HomeOwnerInfoNumberOfRooms == null ? String.Empty : HomeOwnerInfoNumberOfRooms.Value.ToString(), null, null, null, true, ShowRoomNumberTooltipCommand),
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_ORIGINALPRICE"),
                    () => HomeOwnerOriginalPurchasePrice == null ? String.Empty : HomeOwnerOriginalPurchasePrice.Value.ToString("C2")),
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_ORIGINALDATE"),
                    () => HomeOwnerOriginalPurchaseDate.Value.ToString("dd'/'MM'/'yyyy")),
                new ItemReadSimple(2, TextSource.GetText("_MOBILE_NAMEOFREGISTEREDOWNERS"),
                    () => HomeOwnerNameOfRegisteredOwners),
                new ItemReadSimple(3, TextSource.GetText("_MOBILE_ISPROPERTYCOOWNED"),
                    () => GetAnwser(HomeOwnerInfoIsPropertyCoOwned)),
            };
            // The percent row appears only for an explicit yes. A null percent prints as just "%",
            // because a null nullable's ToString is empty; 50 prints as "50%".
            if (HomeOwnerInfoIsPropertyCoOwned.HasValue)
            {
                if (HomeOwnerInfoIsPropertyCoOwned.Value)
                {
                    resultHomeOwner.Add(new ItemReadSimple(4, TextSource.GetText("MOVEPROFILE_PERCCOWNED"),
                        ()=> HomeOwnerOwnedPercent.ToString()+"%"));
                }
            }

            resultHomeOwner.Add(new ItemReadSimple(5, TextSource.GetText("_MOBILE_INCOMEPRODUCING"),
                 () => GetAnwser(HomeOwnerInfoIncomeProducing)));

            if (HomeOwnerInfoIncomeProducing.HasValue)
            {
                if (HomeOwnerInfoIncomeProducing.Value)
                {
                    resultHomeOwner.Add(new ItemReadSimple(7, TextSource.GetText("MOVEPROFILE_OCCUPIEDPERC"),
                        ()=> HomeOwnerOccupiedAsPrincipalResidencePercent.ToString()+"%"));
                }
            }

            resultHomeOwner.Add(new ItemReadSimple(8, TextSource.GetText("MOVEPROFILE_LOTSIZEOVER"),
                    () => GetAnwser(HomeOwnerInfoLotSizeOver125Acres)));

            if (HomeOwnerInfoLotSizeOver125Acres.HasValue)
            {
                if (HomeOwnerInfoLotSizeOver125Acres.Value)
                {
                    resultHomeOwner.Add(new ItemReadSimple(9, TextSource.GetText("MOVEPROFILE_NUMBERACRES"),
                        () => HomeOwnerSizeInAcres.ToString()));
                }
            }

            // Listing and sale details share group 10, and four of them carry tooltip commands.
            resultHomeOwner.AddRange(new List<ItemBase>()
            {
                new ItemReadSimple(10, TextSource.GetText("MOVEPROFILE_APPRAISEDVALUE"),
                    () => HomeOwnerInfo.AppraisedValue.Value.ToString("C2"), null, null, null, true, ShowAppraisedValueTooltipCommand),
                new ItemReadSimple(10, TextSource.GetText("MOVEPROFILE_LISTININGDATE"),
                    () => HomeOwnerInfo.ListingEffectiveDate == null ? String.Empty : HomeOwnerInfo.ListingEffectiveDate.Value.ToString("dd'/'MM'/'yyyy"), null, null, null, true, ShowListingDateTooltipCommand),
                new ItemReadSimple(10, TextSource.GetText("MOVEPROFILE_LISTININGEXPIRYDATE"),
                    () => HomeOwnerInfo.ListingExpiryDate == null ? String.Empty : HomeOwnerInfo.ListingExpiryDate.Value.ToString("dd'/'MM'/'yyyy"), null, null, null, true, ShowListingExpiryDateTooltipCommand),
                new ItemReadSimple(10, TextSource.GetText("MOVEPROFILE_LISTPRICE"),
                    () => HomeOwnerInfo.ListPrice.Value.ToString("C2"), null, null, null, true, ShowListPriceTooltipCommand),
                new ItemReadSimple(10, TextSource.GetText("MOVEPROFILE_SALEPRICE"),
                    () => HomeOwnerInfo.SalePrice.Value.ToString("C2")),
                new ItemReadSimple(10, TextSource.GetText("MOVEPROFILE_CLOSEDATE"),
                    () => HomeOwnerInfo.ClosingDate.Value.ToString("dd'/'MM'/'yyyy"))
            });

            // Renter block, groups 11 to 20. The principal residence rows read
            // AddressInfoAddressViewModel, the same view model as the home-owner block.
            var resultRenter = new List<ItemBase>()
            {
                new ItemReadSimple(11, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                    () => AddressInfoAddressViewModel.Countries?.Selected?.Title),
                new ItemReadSimple(11, TextSource.GetText("_MOBILE_PROVINCE"),
                    () => AddressInfoAddressViewModel.Provincies?.Selected?.Title),
                new ItemReadSimple(11, TextSource.GetText("MOVEPROFILE_CITY"),
                    () => AddressInfoAddressViewModel.City),
                new ItemReadSimple(11, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                    () => AddressInfoAddressViewModel.Address),
                new ItemReadSimple(11, TextSource.GetText("_MOBILE_POSTALCODE"),
                    () => AddressInfoAddressViewModel.PostalCode),
                new ItemReadSimple(11, TextSource.GetText("MOVEPROFILE_DESTINTENTION"),
                    () => RenterIntentions.Selected.Title),
                new ItemReadSimple(11, TextSource.GetText("MOVEPROFILE_MONTHRENT"),
                    () => RenterInfoMonthlyRent.Value.ToString("C2")),
                new ItemReadSimple(11, TextSource.GetText("MOVEPROFILE_ROOMNUMBER"),
                    () => RenterNumberOfRooms.ToString(), null, null, null, true, ShowRoomNumberTooltipCommand),
                new ItemReadSimple(12, TextSource.GetText("_MOBILE_DIDOWNPROPERTYANDSELLIN12MONTHS"),
                    () => GetAnwser(RenterInfoDidOwnPropertyAndSellIn12Months)),
            };
            // Sold-property rows, groups 13 to 20, appear only when the renter answered yes, and
            // they read RenterAddressInfoViewModel.
            if (RenterInfoDidOwnPropertyAndSellIn12Months)
            {
                resultRenter.AddRange(new List<ItemBase>()
                {
                    new ItemReadSimple(13, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                        () => RenterAddressInfoViewModel.Countries.Selected.Title),
                    new ItemReadSimple(13, TextSource.GetText("_MOBILE_PROVINCE"),
                        () => RenterAddressInfoViewModel.Provincies.Selected.Title),
                    new ItemReadSimple(13, TextSource.GetText("MOVEPROFILE_CITY"),
                        () => RenterAddressInfoViewModel.City),
                    new ItemReadSimple(13, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                        () => RenterAddressInfoViewModel.Address),
                    new ItemReadSimple(13, TextSource.GetText("_MOBILE_POSTALCODE"),
                        () => RenterAddressInfoViewModel.PostalCode),
                    new ItemReadSimple(13, TextSource.GetText("MOVEPROFILE_ORIGINALPRICE"),
                        () => RenterInfoOriginalPurchasePrice.ToString()),
                    new ItemReadSimple(13, TextSource.GetText("MOVEPROFILE_ORIGINALDATE"),
                        () => RenterInfoOriginalPurchaseDate.ToString()),
                    new ItemReadSimple(13, TextSource.GetText("_MOBILE_NAMEOFREGISTEREDOWNERS"),
                        () => RenterInfoNameOfRegisteredOwners),
                    new ItemReadSimple(14, TextSource.GetText("_MOBILE_ISPROPERTYCOOWNED"),
                        () => GetAnwser(RenterInfoIsPropertyCoOwned)),
                });
                // This answer is non-nullable, so a missing value reads as no and hides the
                // percent row.
                if (RenterInfoIsPropertyCoOwned)
                {
                    resultRenter.Add(new ItemReadSimple(15, TextSource.GetText("MOVEPROFILE_PERCCOWNED"),
                        () => RenterInfoOwnedPercent.ToString()+"%"));
                }

                resultRenter.Add(new ItemReadSimple(16, TextSource.GetText("_MOBILE_INCOMEPRODUCING"),
                    () => GetAnwser(RenterInfoIncomeProducing)));
                if (RenterInfoIncomeProducing)
                {
                    resultRenter.Add(new ItemReadSimple(17, TextSource.GetText("MOVEPROFILE_OCCUPIEDPERC"),
                        () => RenterInfoOccupiedAsPrincipalResidencePercent.ToString()+"%"));
                }

                resultRenter.Add(new ItemReadSimple(18, TextSource.GetText("MOVEPROFILE_LOTSIZEOVER"),
                    () => GetAnwser(RenterInfoLotSizeOver125Acres)));
                if (RenterInfoLotSizeOver125Acres)
                {
                    resultRenter.Add(new ItemReadSimple(19, TextSource.GetText("MOVEPROFILE_NUMBERACRES"),
                        () => RenterInfoSizeInAcres.ToString()));
                }

                resultRenter.AddRange(new List<ItemBase>()
                {
                    new ItemReadSimple(20, TextSource.GetText("MOVEPROFILE_SALEPRICE"),
                        () => RenterInfoSalePrice.Value.ToString("C2")),
                    new ItemReadSimple(20, TextSource.GetText("MOVEPROFILE_CLOSEDATE"),
                        () => RenterClosingDate.Value.ToString("dd'/'MM'/'yyyy"))
                });
            }

            // Group 21 holds the question alone, which CreateItemsRead2D titles with the mailing
            // address group text. The address rows in group 22 appear only for an explicit no.
            var resultMailingAdress = new List<ItemBase>()
            {
                new ItemReadSimple(21, TextSource.GetText("_MOBILE_MAILINGADDRESSSAMEASPRINCIPAL"),
                    () => GetAnwser(MailingAddressSameAsPrincipal))
            };
            // A null answer shows only the question, with no address rows.
            if (MailingAddressSameAsPrincipal.HasValue)
            {
                if (!MailingAddressSameAsPrincipal.Value)
                {
                    resultMailingAdress.AddRange(new List<ItemBase>()
                    {
                        new ItemReadSimple(22, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                            () => MailingAddressInfoViewModel.Countries.Selected.Title),
                        new ItemReadSimple(22, TextSource.GetText("_MOBILE_PROVINCE"),
                            () => MailingAddressInfoViewModel.ProvinceOther),
                        new ItemReadSimple(22, TextSource.GetText("MOVEPROFILE_CITY"),
                            () => MailingAddressInfoViewModel.City),
                        new ItemReadSimple(22, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                            () => MailingAddressInfoViewModel.Address),
                        new ItemReadSimple(22, TextSource.GetText("_MOBILE_POSTALCODE"),
                            () => MailingAddressInfoViewModel.PostalCode),
                    });
                }
            }

            // Destination block, group 23. Its first row carries the destination group title, and
            // since it is first in the group it names the whole section.
            var resultDestination = new List<ItemBase>()
            {
                new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_DESTINTENTION"),
                    () => DestinationIntentions.Selected.Title, null, null, TextSource.GetText("MOVEPROFILE_DESTINATIONGROUP")),
                new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                    () => DestinationAddressInfoViewModel.Countries.Selected.Title),
                new ItemReadSimple(23, TextSource.GetText("_MOBILE_PROVINCE"),
                    () => DestinationAddressInfoViewModel.Provincies.Selected.Title),
                new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_CITY"),
                    () => DestinationAddressInfoViewModel.City),
                new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                    () => DestinationAddressInfoViewModel.Address),
                new ItemReadSimple(23, TextSource.GetText("_MOBILE_POSTALCODE"),
                    () => DestinationAddressInfoViewModel.PostalCode)
            };
            // Purchase rows are added only under the purchase intention; the return intention adds
            // no rows of its own in this block.
            if (IsPurchaseResidanceDestionationIntension)
            {
                resultDestination.AddRange(new List<ItemBase>()
                {
                    new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_PURCHPRICE"),
                        () => DestinationPurchasePrice.Value.ToString("C2")),
                    new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_CLOSEDATE"),
                        () => DestinationClosingDate.Value.ToString("dd'/'MM'/'yyyy")),
                    new ItemReadSimple(25, TextSource.GetText("_MOBILE_ISPROPERTYCOOWNED"),
                        () => GetAnwser(DestinationPropertyInfoIsPropertyCoOwned.Value)),
                });
                // Co-ownership, income and acreage rows follow the same pattern as the home-owner
                // block, each with its own GroupId, so each becomes its own section.
                if (DestinationPropertyInfoIsPropertyCoOwned.HasValue)
                {
                    if (DestinationPropertyInfoIsPropertyCoOwned.Value)
                    {
                        resultDestination.Add(new ItemReadSimple(26, TextSource.GetText("MOVEPROFILE_PERCCOWNED"),
                            () => DestinationOwnedPercent.ToString()+"%"));
                    }
                }
                resultDestination.Add(new ItemReadSimple(27, TextSource.GetText("_MOBILE_INCOMEPRODUCING"),
                    () => GetAnwser(IsDestinationIncomeProducing)));
                if (IsDestinationIncomeProducing.HasValue)
                {
                    if (IsDestinationIncomeProducing.Value)
                    {
                        resultDestination.Add(new ItemReadSimple(28, TextSource.GetText("MOVEPROFILE_OCCUPIEDPERC"),
                            () => DestinationOccupiedAsPrincipalResidencePercent.ToString()+"%"));
                    }
                }

                resultDestination.Add(new ItemReadSimple(29, TextSource.GetText("MOVEPROFILE_LOTSIZEOVER"),
                    () => GetAnwser(DestinationPropertySizeOverLimitAcres)));
                if (DestinationPropertySizeOverLimitAcres.HasValue)
                {
                    if (DestinationPropertySizeOverLimitAcres.Value)
                    {
                        resultDestination.Add(new ItemReadSimple(30, TextSource.GetText("MOVEPROFILE_NUMBERACRES"),
                            () => DestinationSizeInAcres.ToString()));
                    }
                }
            }

            // Rent rows share group 23 with the address rows, so they land in the same section.
            if (IsRentPropertyDestionationIntension)
            {
                resultDestination.AddRange(new List<ItemBase>()
                {
                    new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_MONTHRENT"),
                        () => DestinationMonthlyRent.Value.ToString("C2")),
                    new ItemReadSimple(23, TextSource.GetText("_MOBILE_ISPROPERTYCORENTED"),
                        () => GetAnwser(DestinationIsPropertyCoRented))
                });
            }

            // Insert at index 1 puts the description right after the intention row and ahead of
            // the address rows within group 23.
            if (IsOtherDestionationIntension)
            {
                resultDestination.Insert(1, new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_DESTDESCRIPTION"),
                    () => DestinationDescription));
            }
            // add them to the same flat list
            if (IsRenter)
            {
                // The role block comes first, then mailing, then destination; GroupBy keeps this
                // order of first appearance.
                result.AddRange(resultRenter);
            }
            else
            {
                result.AddRange(resultHomeOwner);
            }
            // Mailing and destination follow for both roles.
            result.AddRange(resultMailingAdress);
            result.AddRange(resultDestination);
            return result;
        }

        /// <summary>
        /// Editable counterpart of CreateItemsRead, with the same blocks and mostly the same
        /// GroupIds. Country rows are read-only rows that open the country screen, and validated
        /// rows receive their owning view model and property name.
        /// </summary>
        List<ItemBase> CreateItemsEdit()
        {
            // The role question is an ItemEditDicts in group 1; CreateItemsEdit2D replaces that
            // whole group with PrincipleResidenceTypes.
            var result = new List<ItemBase>()
            {
                new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_ORIGIN"),
                    () => OriginLocation),
                new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_DESTINATION"),
                    () => DestinationLocation),
                new ItemEditDicts<DictionaryItemStringModel>(1, false, () => PrincipleResidenceTypes, this, null, TextSource.GetText("MOVEPROFILE_PRINCIPALRESIDENCEGROUP"), TextSource.GetText("_MOBILE_AREYOUHOMEOWNERORRENTER"))
            };

            // Home-owner edit rows. Address rows bind to AddressInfoAddressViewModel with its own
            // property names, and the other rows bind to this model.
            var resultHomeOwner = new List<ItemBase>()
            {
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                    () => AddressInfoAddressViewModel.Countries.Selected.Title, null, null, null, false, HomeOwnerCountryClickCommand, true),
                new ItemEditDicts<DictionaryItemStringModel>(2, true, () => AddressInfoAddressViewModel.Provincies, AddressInfoAddressViewModel, "Provincies", null, TextSource.GetText("_MOBILE_PROVINCE")),
                new ItemEditSimple<string>(2, TextSource.GetText("MOVEPROFILE_CITY"),
                    true, () => AddressInfoAddressViewModel.City, s => AddressInfoAddressViewModel.City = s,
                    AddressInfoAddressViewModel, nameof(AddressInfoAddressViewModel.City)),
                new ItemEditSimple<string>(2, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                    true, () => AddressInfoAddressViewModel.Address, s => AddressInfoAddressViewModel.Address = s,
                    AddressInfoAddressViewModel, nameof(AddressInfoAddressViewModel.Address)),
                new ItemEditSimple<string>(2, TextSource.GetText("_MOBILE_POSTALCODE"),
                    true, () => AddressInfoAddressViewModel.PostalCode, s => AddressInfoAddressViewModel.PostalCode = s,
                    AddressInfoAddressViewModel, nameof(AddressInfoAddressViewModel.PostalCode)),
                new ItemEditDicts<DictionaryItemStringModel>(2, true, () => HomeOwnerIntentions, this, nameof(HomeOwnerIntentions), null, TextSource.GetText("MOVEPROFILE_DESTINTENTION")),
                new ItemEditSimple<int?>(2, " " + TextSource.GetText("_MOBILE_ROOM"), false,
                    () => HomeOwnerInfoNumberOfRooms, s => HomeOwnerInfoNumberOfRooms = s, this, null, null, TextSource.GetText("MOVEPROFILE_ROOMNUMBER"), true, ShowRoomNumberTooltipCommand),
                new ItemEditSimple<decimal?>(2, TextSource.GetText("MOVEPROFILE_ORIGINALPRICE"),
                    true, () => HomeOwnerOriginalPurchasePrice, s => HomeOwnerOriginalPurchasePrice = s,
                    this, nameof(HomeOwnerOriginalPurchasePrice), null, null, false, null, true),
                new ItemEditSimple<DateTime?>(2, TextSource.GetText("MOVEPROFILE_ORIGINALDATE"),
                    true, () => HomeOwnerOriginalPurchaseDate == null ? (DateTime?)null : HomeOwnerOriginalPurchaseDate.Value.DateTime,
                    s => HomeOwnerOriginalPurchaseDate = s == null ? (DateTimeOffset?)null : s.Value,
                    this, nameof(HomeOwnerOriginalPurchaseDate)),
                new ItemEditSimple<string>(2, TextSource.GetText("_MOBILE_NAMEOFREGISTEREDOWNERS"),
                    true, () => HomeOwnerNameOfRegisteredOwners, s => HomeOwnerNameOfRegisteredOwners = s,
                    this, nameof(HomeOwnerNameOfRegisteredOwners)),
                new ItemEditSimple<bool>(3, TextSource.GetText("_MOBILE_ISPROPERTYCOOWNED"), false,
                    () => HomeOwnerInfoIsPropertyCoOwned.Value, s => HomeOwnerInfoIsPropertyCoOwned = s, this)
            };
            // The owned-percent row exists only for an explicit yes; its setter raises ItemsEdit2D
            // so the view picks up its appearance or removal.
            if (HomeOwnerInfoIsPropertyCoOwned.HasValue)
            {
                if (HomeOwnerInfoIsPropertyCoOwned.Value)
                {
                    resultHomeOwner.Add(new ItemEditSimple<decimal?>(4, TextSource.GetText("MOVEPROFILE_PERCCOWNED"),
                        true, () => HomeOwnerOwnedPercent, s => HomeOwnerOwnedPercent = s,
                        this, nameof(HomeOwnerOwnedPercent)));
                }
            }

            resultHomeOwner.Add(new ItemEditSimple<bool>(5, TextSource.GetText("_MOBILE_INCOMEPRODUCING"), false,
                () => HomeOwnerInfoIncomeProducing.Value, s => HomeOwnerInfoIncomeProducing = s,
                this, nameof(HomeOwnerInfoIncomeProducing)));

            if (HomeOwnerInfoIncomeProducing.HasValue)
            {
                if (HomeOwnerInfoIncomeProducing.Value)
                {
                    resultHomeOwner.Add(new ItemEditSimple<decimal?>(7, TextSource.GetText("MOVEPROFILE_OCCUPIEDPERC"),
                        true, () => HomeOwnerOccupiedAsPrincipalResidencePercent, s => HomeOwnerOccupiedAsPrincipalResidencePercent = s,
                        this, nameof(HomeOwnerOccupiedAsPrincipalResidencePercent)));
                }
            }

            resultHomeOwner.Add(new ItemEditSimple<bool>(8, TextSource.GetText("MOVEPROFILE_LOTSIZEOVER"), false,
                () => HomeOwnerInfoLotSizeOver125Acres.Value, s => HomeOwnerInfoLotSizeOver125Acres = s,
                this, nameof(HomeOwnerInfoLotSizeOver125Acres)));

            if (HomeOwnerInfoLotSizeOver125Acres.HasValue)
            {
                if (HomeOwnerInfoLotSizeOver125Acres.Value)
                {
                    resultHomeOwner.Add(new ItemEditSimple<decimal?>(9, TextSource.GetText("MOVEPROFILE_NUMBERACRES"),
                        true, () => HomeOwnerSizeInAcres, s => HomeOwnerSizeInAcres = s,
                        this, nameof(HomeOwnerSizeInAcres)));
                }
            }

            // The appraised value and the two listing dates write straight to HomeOwnerInfo
            // instead of through the HomeOwner... setters, so those setters' notifications do not
            // run from these rows.
            resultHomeOwner.AddRange(new List<ItemBase>()
            {
                new ItemEditSimple<decimal?>(10, TextSource.GetText("MOVEPROFILE_APPRAISEDVALUE"),
                    true, () => HomeOwnerInfo.AppraisedValue, s => HomeOwnerInfo.AppraisedValue = s,
                    this, null, null, null, true, ShowAppraisedValueTooltipCommand),
                new ItemEditSimple<DateTime?>(10, TextSource.GetText("MOVEPROFILE_LISTININGDATE"),
                    true, () => HomeOwnerInfo.ListingEffectiveDate == null ? (DateTime?)null : HomeOwnerInfo.ListingEffectiveDate.Value.DateTime,
                    s => HomeOwnerInfo.ListingEffectiveDate = s == null ? (DateTimeOffset?)null : s.Value,
                    this, null, null, null, true, ShowListingDateTooltipCommand),
                new ItemEditSimple<DateTime?>(10, TextSource.GetText("MOVEPROFILE_LISTININGEXPIRYDATE"),
                    true, () => HomeOwnerInfo.ListingExpiryDate == null ? (DateTime?)null : HomeOwnerInfo.ListingExpiryDate.Value.DateTime,
                    s => HomeOwnerInfo.ListingExpiryDate = s == null ? (DateTimeOffset?)null : s.Value,
                    this, null, null, null, true, ShowListingExpiryDateTooltipCommand),
                new ItemEditSimple<decimal?>(10, TextSource.GetText("MOVEPROFILE_LISTPRICE"),
                    true, () => HomeOwnerListPrice, s => HomeOwnerListPrice = s,
                    this, null, null, null, true, ShowListPriceTooltipCommand, true),
                new ItemEditSimple<decimal?>(10, TextSource.GetText("MOVEPROFILE_SALEPRICE"),
                    true, () => HomeOwnerSalePrice, s => HomeOwnerSalePrice = s, this,
                    nameof(HomeOwnerSalePrice), null, null, false, null, true),
                new ItemEditSimple<DateTime?>(10, TextSource.GetText("MOVEPROFILE_CLOSEDATE"),
                    true, () => HomeOwnerClosingDate == null ? (DateTime?)null : HomeOwnerClosingDate.Value.DateTime,
                    s => HomeOwnerClosingDate = s == null ? (DateTimeOffset?)null : s.Value,
                    this, nameof(HomeOwnerClosingDate))
            });

            // Renter edit rows: the principal residence rows as in the home-owner block, then
            // rent, rooms and the sold-property question.
            var resultRenter = new List<ItemBase>()
            {
                new ItemReadSimple(11, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                    () => AddressInfoAddressViewModel.Countries.Selected.Title, null, null, null, false, HomeOwnerCountryClickCommand, true),
                new ItemEditDicts<DictionaryItemStringModel>(11, true, () => AddressInfoAddressViewModel.Provincies, AddressInfoAddressViewModel, "Provincies", null, TextSource.GetText("_MOBILE_PROVINCE")),
                new ItemEditSimple<string>(11, TextSource.GetText("MOVEPROFILE_CITY"),
                    true, () => AddressInfoAddressViewModel.City, s => PrincipalResidence.City = s,
                    AddressInfoAddressViewModel, nameof(AddressInfoAddressViewModel.City)),
                new ItemEditSimple<string>(11, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                    true, () => AddressInfoAddressViewModel.Address, s => PrincipalResidence.Address = s,
                    AddressInfoAddressViewModel, nameof(AddressInfoAddressViewModel.Address)),
                new ItemEditSimple<string>(11, TextSource.GetText("_MOBILE_POSTALCODE"),
                    true, () => AddressInfoAddressViewModel.PostalCode, s => AddressInfoAddressViewModel.PostalCode = s,
                    AddressInfoAddressViewModel, nameof(AddressInfoAddressViewModel.PostalCode)),
                new ItemEditDicts<DictionaryItemStringModel>(11, true, () => RenterIntentions, this, nameof(RenterIntentions), null, TextSource.GetText("MOVEPROFILE_DESTINTENTION")),
                new ItemEditSimple<decimal?>(11, TextSource.GetText("MOVEPROFILE_MONTHRENT"),
                    true, () => RenterInfoMonthlyRent, s => RenterInfoMonthlyRent = s,
                    this, nameof(RenterInfoMonthlyRent), null, null, false, null, true),
                new ItemEditSimple<int?>(11, " " + TextSource.GetText("_MOBILE_ROOM"), false,
                    () => RenterNumberOfRooms, s => RenterNumberOfRooms = s, this, null, null, TextSource.GetText("MOVEPROFILE_ROOMNUMBER"), true, ShowRoomNumberTooltipCommand),
                new ItemEditSimple<bool>(12, TextSource.GetText("_MOBILE_DIDOWNPROPERTYANDSELLIN12MONTHS"), false,
                    () => RenterInfoDidOwnPropertyAndSellIn12Months, s => RenterInfoDidOwnPropertyAndSellIn12Months = s, this),
            };
            // Sold-property rows only after a yes answer; their country row opens
            // RenterCountryClickCommand.
            if (RenterInfoDidOwnPropertyAndSellIn12Months)
            {
                resultRenter.AddRange(new List<ItemBase>()
                {
                    new ItemReadSimple(13, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                        () => RenterAddressInfoViewModel.Countries.Selected.Title, null, null, null, false, RenterCountryClickCommand, true),
                    new ItemEditDicts<DictionaryItemStringModel>(13, true, () => RenterAddressInfoViewModel.Provincies, RenterAddressInfoViewModel, "Provincies", null, TextSource.GetText("_MOBILE_PROVINCE")),
                    new ItemEditSimple<string>(13, TextSource.GetText("MOVEPROFILE_CITY"),
                        true, () => RenterAddressInfoViewModel.City, s => RenterAddressInfoViewModel.City = s,
                        RenterAddressInfoViewModel, nameof(RenterAddressInfoViewModel.City)),
                    new ItemEditSimple<string>(13, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                        true, () => RenterAddressInfoViewModel.Address, s => RenterAddressInfoViewModel.Address = s,
                        RenterAddressInfoViewModel, nameof(RenterAddressInfoViewModel.Address)),
                    new ItemEditSimple<string>(13, TextSource.GetText("_MOBILE_POSTALCODE"),
                        true, () => RenterAddressInfoViewModel.PostalCode, s => RenterAddressInfoViewModel.PostalCode = s,
                        RenterAddressInfoViewModel, nameof(RenterAddressInfoViewModel.PostalCode)),
                    new ItemEditSimple<decimal?>(13, TextSource.GetText("MOVEPROFILE_ORIGINALPRICE"),
                        true, () => RenterInfoOriginalPurchasePrice, s => RenterInfoOriginalPurchasePrice = s,
                        this, nameof(RenterInfoOriginalPurchasePrice), null, null, false, null, true),
                    new ItemEditSimple<DateTime?>(13, TextSource.GetText("MOVEPROFILE_ORIGINALDATE"),
                        true, () => RenterInfoOriginalPurchaseDate == null ? (DateTime?)null : RenterInfoOriginalPurchaseDate.Value.DateTime,
                        s => RenterInfoOriginalPurchaseDate = s == null ? (DateTimeOffset?)null : s.Value,
                        this, nameof(RenterInfoOriginalPurchaseDate)),
                    new ItemEditSimple<string>(13, TextSource.GetText("_MOBILE_NAMEOFREGISTEREDOWNERS"),
                        true, () => RenterInfoNameOfRegisteredOwners, s => RenterInfoNameOfRegisteredOwners = s,
                        this, nameof(RenterInfoNameOfRegisteredOwners)),
                    new ItemEditSimple<bool>(14, TextSource.GetText("_MOBILE_ISPROPERTYCOOWNED"), false,
                        () => RenterInfoIsPropertyCoOwned, s => RenterInfoIsPropertyCoOwned = s, this)
                });
                if (RenterInfoIsPropertyCoOwned)
                {
                    resultRenter.Add(new ItemEditSimple<decimal?>(15, TextSource.GetText("MOVEPROFILE_PERCCOWNED"),
                        true, () => RenterInfoOwnedPercent, s => RenterInfoOwnedPercent = s,
                        this, nameof(RenterInfoOwnedPercent)));
                }

                resultRenter.Add(new ItemEditSimple<bool>(16, TextSource.GetText("_MOBILE_INCOMEPRODUCING"), false,
                    () => RenterInfoIncomeProducing, s => RenterInfoIncomeProducing = s, this));
                if (RenterInfoIncomeProducing)
                {
                    // Typed decimal rather than decimal? to match the non-nullable property.
                    resultRenter.Add(new ItemEditSimple<decimal>(17, TextSource.GetText("MOVEPROFILE_OCCUPIEDPERC"),
                        true, () => RenterInfoOccupiedAsPrincipalResidencePercent, s => RenterInfoOccupiedAsPrincipalResidencePercent = s,
                        this, nameof(RenterInfoOccupiedAsPrincipalResidencePercent)));
                }

                resultRenter.Add(new ItemEditSimple<bool>(18, TextSource.GetText("MOVEPROFILE_LOTSIZEOVER"), false,
                    () => RenterInfoLotSizeOver125Acres, s => RenterInfoLotSizeOver125Acres = s, this));
                if (RenterInfoLotSizeOver125Acres)
                {
                    resultRenter.Add(new ItemEditSimple<decimal>(19, TextSource.GetText("MOVEPROFILE_NUMBERACRES"),
                        true, () => RenterInfoSizeInAcres, s => RenterInfoSizeInAcres = s,
                        this, nameof(RenterInfoSizeInAcres)));
                }

                resultRenter.AddRange(new List<ItemBase>()
                {
                    new ItemEditSimple<decimal?>(20, TextSource.GetText("MOVEPROFILE_SALEPRICE"),
                        true, () => RenterInfoSalePrice, s => RenterInfoSalePrice = s,
                        this, nameof(RenterInfoSalePrice), null, null, false, null, true),
                    new ItemEditSimple<DateTime?>(20, TextSource.GetText("MOVEPROFILE_CLOSEDATE"),
                        true, () => RenterClosingDate == null ? (DateTime?)null : RenterClosingDate.Value.DateTime,
                        s => RenterClosingDate = s == null ? (DateTimeOffset?)null : s.Value,
                        this, nameof(RenterClosingDate))
                });
            }

            // Tri-state row for the same-as-principal answer; its label is a literal rather than
            // localized text.
            var resultMailingAdress = new List<ItemBase>()
            {
                new ItemEditSimple<bool?>(21, "Same as principle residence", false,
                    () => MailingAddressSameAsPrincipal, s => MailingAddressSameAsPrincipal = s, this)
            };
            if (MailingAddressSameAsPrincipal.HasValue)
            {
                if (!MailingAddressSameAsPrincipal.Value)
                {
                    resultMailingAdress.AddRange(new List<ItemBase>()
                    {
                        new ItemReadSimple(22, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                            () => MailingAddressInfoViewModel.Countries.Selected.Title, null, null, null, false, MailingAddressCountryClickCommand, true),
                        new ItemEditDicts<DictionaryItemStringModel>(22, true, () => MailingAddressInfoViewModel.Provincies, MailingAddressInfoViewModel,
                            "Provincies", null, TextSource.GetText("_MOBILE_PROVINCE")),
                        new ItemEditSimple<string>(22, TextSource.GetText("MOVEPROFILE_CITY"),
                            true, () => MailingAddressInfoViewModel.City, s => MailingAddressInfoViewModel.City = s,
                            MailingAddressInfoViewModel, nameof(MailingAddressInfoViewModel.City)),
                        new ItemEditSimple<string>(22, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                            true, () => MailingAddressInfoViewModel.Address, s => MailingAddressInfoViewModel.Address = s,
                            MailingAddressInfoViewModel, nameof(MailingAddressInfoViewModel.Address)),
                        new ItemEditSimple<string>(22, TextSource.GetText("_MOBILE_POSTALCODE"),
                            true, () => MailingAddressInfoViewModel.PostalCode, s => MailingAddressInfoViewModel.PostalCode = s,
                            MailingAddressInfoViewModel, nameof(MailingAddressInfoViewModel.PostalCode)),
                    });
                }
            }

            // Destination edit rows. The intention row opens the intention screen instead of
            // editing in place, and the country row opens the destination country screen.
            var resultDestination = new List<ItemBase>()
            {
                new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_DESTINTENTION"),
                    () => DestinationIntentions.Selected.Title, null, null, TextSource.GetText("MOVEPROFILE_DESTINATIONGROUP"), false, IntentionClickCommand, true),
                new ItemReadSimple(23, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                    () => DestinationAddressInfoViewModel.Countries.Selected.Title, null, null, null, false, DestinationCountryClickCommand, true),
                new ItemEditDicts<DictionaryItemStringModel>(23, true, () => DestinationAddressInfoViewModel.Provincies, DestinationAddressInfoViewModel,
                    "Provincies", null, TextSource.GetText("_MOBILE_PROVINCE")),
                new ItemEditSimple<string>(23, TextSource.GetText("MOVEPROFILE_CITY"),
                    true, () => DestinationAddressInfoViewModel.City, s => DestinationAddressInfoViewModel.City = s,
                    DestinationAddressInfoViewModel, nameof(DestinationAddressInfoViewModel.City)),
                new ItemEditSimple<string>(23, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                    true, () => DestinationAddressInfoViewModel.Address, s => DestinationAddressInfoViewModel.Address = s,
                    DestinationAddressInfoViewModel, nameof(DestinationAddressInfoViewModel.Address)),
                new ItemEditSimple<string>(23, TextSource.GetText("_MOBILE_POSTALCODE"),
                    true, () => DestinationAddressInfoViewModel.PostalCode, s => DestinationAddressInfoViewModel.PostalCode = s,
                    DestinationAddressInfoViewModel, nameof(DestinationAddressInfoViewModel.PostalCode)),
            };
            // Purchase rows only under the purchase intention; their GroupIds 24 to 29 differ from
            // the read rows' ids.
            if (IsPurchaseResidanceDestionationIntension)
            {
                resultDestination.AddRange(new List<ItemBase>()
                {
                    new ItemEditSimple<decimal?>(23, TextSource.GetText("MOVEPROFILE_PURCHPRICE"),
                        true, () => DestinationPurchasePrice, s => DestinationPurchasePrice = s,
                        this, nameof(DestinationPurchasePrice), null, null, false, null, true),
                    new ItemEditSimple<DateTime?>(23, TextSource.GetText("MOVEPROFILE_CLOSEDATE"),
                        true, () => DestinationClosingDate == null ? (DateTime?)null : DestinationClosingDate.Value.DateTime,
                        s => DestinationClosingDate = s == null ? (DateTimeOffset?)null : s.Value,
                        this, nameof(DestinationClosingDate)),
                    new ItemEditSimple<bool?>(24, TextSource.GetText("_MOBILE_ISPROPERTYCOOWNED"), false,
                        () => DestinationPropertyInfoIsPropertyCoOwned, s => DestinationPropertyInfoIsPropertyCoOwned = s, this),
                });
                if (DestinationPropertyInfoIsPropertyCoOwned.HasValue)
                {
                    if (DestinationPropertyInfoIsPropertyCoOwned.Value)
                    {
                        resultDestination.Add(new ItemEditSimple<decimal?>(25, TextSource.GetText("MOVEPROFILE_PERCCOWNED"),
                            true, () => DestinationOwnedPercent, s => DestinationOwnedPercent = s,
                            this, nameof(DestinationOwnedPercent)));
                    }
                }
                resultDestination.Add(new ItemEditSimple<bool?>(26, TextSource.GetText("_MOBILE_INCOMEPRODUCING"), false,
                    () => IsDestinationIncomeProducing, s => IsDestinationIncomeProducing = s, this));
                if (IsDestinationIncomeProducing.HasValue)
                {
                    if (IsDestinationIncomeProducing.Value)
                    {
                        resultDestination.Add(new ItemEditSimple<decimal?>(27, TextSource.GetText("MOVEPROFILE_OCCUPIEDPERC"),
                            true, () => DestinationOccupiedAsPrincipalResidencePercent, s => DestinationOccupiedAsPrincipalResidencePercent = s,
                            this, nameof(DestinationOccupiedAsPrincipalResidencePercent)));
                    }
                }
                resultDestination.Add(new ItemEditSimple<bool?>(28, TextSource.GetText("MOVEPROFILE_LOTSIZEOVER"), false,
                    () => DestinationPropertySizeOverLimitAcres, s => DestinationPropertySizeOverLimitAcres = s, this));
                if (DestinationPropertySizeOverLimitAcres.HasValue)
                {
                    if (DestinationPropertySizeOverLimitAcres.Value)
                    {
                        resultDestination.Add(new ItemEditSimple<decimal?>(29, TextSource.GetText("MOVEPROFILE_NUMBERACRES"),
                            true, () => DestinationSizeInAcres, s => DestinationSizeInAcres = s,
                            this, nameof(DestinationSizeInAcres)));
                    }
                }
            }

            // The rent row passes null for the property name, and no rule exists under
            // DestinationMonthlyRent.
            if (IsRentPropertyDestionationIntension)
            {
                resultDestination.AddRange(new List<ItemBase>()
                {
                    new ItemEditSimple<decimal?>(23, TextSource.GetText("MOVEPROFILE_MONTHRENT"),
                        true, () => DestinationMonthlyRent, s => DestinationMonthlyRent = s,
                        this, null),
                    new ItemEditSimple<bool?>(23, TextSource.GetText("_MOBILE_ISPROPERTYCORENTED"), false,
                        () => DestinationIsPropertyCoRented, s => DestinationIsPropertyCoRented = s, this)
                });
            }

            if (IsOtherDestionationIntension)
            {
                // Inserted at index 1 so the description follows the intention row, as in read
                // mode.
                resultDestination.Insert(1, new ItemEditSimple<string>(23, TextSource.GetText("MOVEPROFILE_DESTDESCRIPTION"),
                    true, () => DestinationDescription, s => DestinationDescription = s,
                    this, nameof(DestinationDescription), null, null, false, null, false, true));
            }
            // add them to the same flat list
            if (IsRenter)
            {
                // The same block order as read mode, so sections appear in the same sequence.
                result.AddRange(resultRenter);
            }
            else
            {
                result.AddRange(resultHomeOwner);
            }
            result.AddRange(resultMailingAdress);
            result.AddRange(resultDestination);
            return result;
        }

        /// <summary>
        /// Groups the flat read rows by GroupId using QuestionViewModelComparer. Enumerable.GroupBy
        /// yields groups in order of each id's first appearance and keeps rows in source order, and
        /// the group key is that first row. A home owner with three no answers, mailing same as
        /// principal and no destination intention gives sections 0, 1, 2, 3, 5, 8, 10, 21 and 23.
        /// </summary>
        IList<IList<IEditableTableViewItem>> CreateItemsRead2D()
        {
            var items = CreateItemsRead();
            // Each group becomes exactly one section; SelectMany over one-element arrays keeps
            // them as separate lists.
            return items
                .GroupBy(a => a, new QuestionViewModelComparer()).SelectMany(group =>
                {
                    // A titled first row names the section, as in groups 1 and 23; group 21 gets
                    // the mailing title, and other groups get no title.
                    var isListTitle = (group.Key as ItemReadSimple)?.ListTitle;
                    if (isListTitle != null)
                    {
                        return new[] { group.ToList<IEditableTableViewItem>(isListTitle) };
                    }
                    else if (group.Key.GroupId == 21)
                    {
                        return new[] { group.ToList<IEditableTableViewItem>(TextSource.GetText("MOVEPROFILE_MAILINGADDRESSGROUP"), null, false) };
                    }
                    else
                    {
                        return new[] { group.ToList<IEditableTableViewItem>() };
                    }
                }).ToArray();
        }

        /// <summary>
        /// Same grouping for the edit rows.
        /// </summary>
        IList<IList<IEditableTableViewItem>> CreateItemsEdit2D()
        {
            // Guards every caller of ItemsEdit2D, including setter-triggered rebuilds during
            // RefreshData.
            if (!_receivedData)
            {
                return null;
            }

            var items = CreateItemsEdit();
            return items
                .GroupBy(a => a, new QuestionViewModelComparer()).SelectMany(group =>
                {
                    ItemBase ByGroupId = group.Key;
                    var isListTitle = ByGroupId.ListTitle;
                    // Group 1 is replaced by PrincipleResidenceTypes, turned into a section under
                    // the principal residence title, so the role choice is built from the list
                    // itself rather than from the ItemEditDicts row.
                    if (ByGroupId.GroupId == 1)
                    {
                        return new[] { PrincipleResidenceTypes.ToList<IEditableTableViewItem>(TextSource.GetText("MOVEPROFILE_PRINCIPALRESIDENCEGROUP")) };
                    }
                    else if (isListTitle != null)
                    {
                        // Checked after group 1, so the group 1 title handling above wins even if
                        // its row has a title.
                        return new[] { group.ToList<IEditableTableViewItem>(isListTitle) };
                    }
                    else if (ByGroupId.GroupId == 21)
                    {
                        return new[] { group.ToList<IEditableTableViewItem>(TextSource.GetText("MOVEPROFILE_MAILINGADDRESSGROUP"), null, false) };
                    }
                    else
                    {
                        return new[] { group.ToList<IEditableTableViewItem>() };
                    }
                }).ToArray();
        }

        /// <summary>
        /// Equality by GroupId alone, so rows with the same id count as one key for GroupBy.
        /// </summary>
        private class QuestionViewModelComparer : IEqualityComparer<ItemBase>
        {
            public bool Equals(ItemBase x, ItemBase y)
            {
                return x.GroupId == y.GroupId;
            }

            /// <summary>
            /// The hash comes from the same GroupId, which keeps it consistent with Equals.
            /// </summary>
            public int GetHashCode(ItemBase obj)
            {
                return obj.GroupId.GetHashCode();
            }
        }
    }
}

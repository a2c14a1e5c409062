/*
 * Drives a form for creating a supplier. Every field property reads and writes one shared
 * SupplierModel, and CreateItems builds a grid of Item cells whose lambdas route back through
 * those same properties. Each setter clears that field's validation error and raises change
 * notifications; the view redraws the grid when Items is raised. OnCurrentMoveSettingInit, an
 * override of a base hook, stores the current move in cpk and sets the title. SaveCommand relies
 * on cpk being set: it validates, offers duplicate candidates through a cancellable message,
 * creates the supplier under cpk.MoveId, publishes the selection and closes.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmValidation;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
    public class CreateSupplierViewModel : BaseViewModel
    {
        #region Fields

        private readonly ISupplierService _supplierService;
        private readonly ICommonService _commonService;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// The single model that all field properties read and write, and the object passed to the
        /// duplicate check and to creation. It is created empty in the constructor, so the getters
        /// never see a null model.
        /// </summary>
        private SupplierModel _supplier;
        private string _title;

        /// <summary>
        /// Cached on first read, so SetPostalCodeCommand returns the same instance each time.
        /// </summary>
        private IMvxCommand _setPostalCodeCommand;
        #endregion

        #region Constructor

        public CreateSupplierViewModel(ISupplierService supplierService, ICommonService commonService, IDialogService dialogService
            )
        {
            _supplierService = supplierService;
            _commonService = commonService;
            _dialogService = dialogService;
            _supplier = new SupplierModel();
        }
        #endregion
        #region Public Properties

        public string ContactInformationLabel
        {
            get { return TextSource.GetText("_MOBILE_CONTACTINFROMATION"); }
        }
        public string AddressLabel
        {
            get { return TextSource.GetText("SUPPLIER_LEGENDADDRESS"); }
        }
        /// <summary>
        /// Built anew on every read, so each access allocates new Item cells. Views pick up changes
        /// by re-reading Items after an Items notification.
        /// </summary>
        public Item[][] Items => CreateItems();

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Like the other field setters, this writes straight into _supplier and then clears the
        /// error under a key that must match the nameof key used in AddValidationRules and in the
        /// Item constructor.
        /// </summary>
        public string FirstName
        {
            get { return _supplier.RepresentativeFirstName; }
            set
            {
                _supplier.RepresentativeFirstName = value;
                RemoveValidationError(value, "FirstName");
                RaisePropertyChanged(() => FirstName);
            }
        }

        public string LastName
        {
            get { return _supplier.RepresentativeLastName; }
            set
            {
                _supplier.RepresentativeLastName = value;
                RemoveValidationError(value, "LastName");
                RaisePropertyChanged(() => LastName);
            }
        }

        public string CompanyName
        {
            get { return _supplier.CompanyName; }
            set
            {
                _supplier.CompanyName = value;
                RemoveValidationError(value, "CompanyName");
                RaisePropertyChanged(() => CompanyName);
            }
        }

        public string Phone
        {
            get { return _supplier.Phone; }
            set
            {
                _supplier.Phone = value;
                RemoveValidationError(value, "Phone");
                RaisePropertyChanged(() => Phone);
            }
        }

        public string Email
        {
            get { return _supplier.Email; }
            set
            {
                _supplier.Email = value;
                RemoveValidationError(value, "Email");
                RaisePropertyChanged(() => Email);
            }
        }

        public string Address
        {
            get { return _supplier.Address; }
            set
            {
                _supplier.Address = value;
                RemoveValidationError(value, "Address");
                RaisePropertyChanged(() => Address);
            }
        }

        public string PostalCode
        {
            get { return _supplier.PostalCode; }
            set
            {
                _supplier.PostalCode = value;
                RemoveValidationError(value, "PostalCode");
                RaisePropertyChanged(() => PostalCode);
                // Also raises Items, so the grid re-reads its cells after a postal-code change,
                // for example when the edit dialog confirms a value.
                RaisePropertyChanged(() => Items);
            }
        }

        public string City
        {
            get { return _supplier.City; }
            set
            {
                _supplier.City = value;
                RemoveValidationError(value, "City");
                RaisePropertyChanged(() => City);
            }
        }

        public string Province
        {
            get { return _supplier.Province; }
            set
            {
                _supplier.Province = value;
                RemoveValidationError(value, "Province");
                RaisePropertyChanged(() => Province);
            }
        }

        public string Country
        {
            get { return _supplier.Country; }
            set
            {
                _supplier.Country = value;
                RemoveValidationError(value, "Country");
                RaisePropertyChanged(() => Country);
            }
        }

        /// <summary>
        /// The key is "Website", matching nameof(Website), even though the model field is
        /// WebSiteUrl.
        /// </summary>
        public string Website
        {
            get { return _supplier.WebSiteUrl; }
            set
            {
                _supplier.WebSiteUrl = value;
                RemoveValidationError(value, "Website");
                RaisePropertyChanged(() => Website);
            }
        }

        #endregion

        /// <summary>
        /// The title and grid are filled by RefreshData, called from OnCurrentMoveSettingInit, not
        /// here.
        /// </summary>
        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// Reads _supplierService.CurrentSupplierType, so it must be set first. For example, a
        /// create text of "Create" and a type name "Plumber" give the title "Create Plumber".
        /// </summary>
        public Task RefreshData()
        {
            var supplierTypeName = _supplierService.CurrentSupplierType.Type.Name;
            Title = TextSource.GetText("SUPPLIER_CREATE") + " " + supplierTypeName;

            RaisePropertyChanged(() => Items);
            return CompletedTask;
        }

        /// <summary>
        /// Stores the current move before refreshing; SaveCommand later reads cpk.MoveId.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            cpk = AppSettings.CurrentMove;
            await RefreshData();
        }

        /// <summary>
        /// A new command is built on every read. It stops when validation fails. Otherwise it loads
        /// duplicate candidates for _supplier, publishes them in a DuplicateSuppliersMessage and
        /// awaits the result; only a true result lets the supplier be created.
        /// </summary>
        public IMvxCommand SaveCommand => new MvxCommand(async () =>
        {
            if (Validate() == false)
                return;

            if (await Messenger.PublishOfTaskWithCancellation<DuplicateSuppliersMessage>(new DuplicateSuppliersMessage(this)
            {
                Suppliers = await _supplierService.GetDuplicateCandidates(_supplier)
            }))
            {
                // The supplier is created under the move stored in cpk. A null result counts as a
                // failed save: the generic error dialog is shown and the form stays open.
                var result = await _supplierService.CreateNPSupplier(cpk.MoveId, _supplier);

                if (result != null)
                {
                    // The created supplier is stored on the service as ToBeSelected and also
                    // published in a SupplierSelectedMessage before this view closes.
                    _supplierService.ToBeSelected = result;
                    Messenger.Publish(new SupplierSelectedMessage(this, result));
                    await Navigator.Close(this);
                }
                else
                {
                    _dialogService.ShowInformationDialog(TextSource.GetText("GENERIC_ERROR_SAVE"), TextSource.GetText("SUPPLIER_OKBTN"));
                }
            }
        }
        );

        /// <summary>
        /// Fills every field with fixed sample values through the property setters, so each
        /// assignment also clears that field's validation error. The PostalCode setter raises
        /// Items, and Items is raised again at the end after Website. No postal-code lookup runs
        /// here.
        /// </summary>
        public IMvxCommand FillValuesCommand => new MvxCommand(async () =>
        {
            FirstName = "Donald";
            LastName = "Duck";
            Email = "donald.duck@mail.com";
            CompanyName = "Disney";
            Phone = "01234789456";
            Address = "2035 Main Circle";
            City = "Texas";
            Province = "Texas";
            Country = "USA";
            PostalCode = "90221";
            Website = "www.thewebsite.com";
            //con las assignaciones anteriores solo estamos modificando el supplier del VM pero para mostrar los cambios en las views debemos realizar lo siguiente
            RaisePropertyChanged(() => Items);
        }
        );

        public IMvxCommand SetPostalCodeCommand
        {
            get
            {
                // Opens a text dialog prefilled with the current PostalCode. On confirm, the
                // setter stores the value and OnPostalCodeChanged fills in the rest of the address
                // from the lookup.
                return _setPostalCodeCommand ?? (_setPostalCodeCommand = new MvxCommand(() =>
                   {

                       var vm = new DialogValueViewModel<string>(TextSource.GetText("SUPPLIER_POSTALCODE"), PostalCode);

                       _dialogService.ShowEditTextDialog(string.Empty, TextSource.GetText("SUPPLIER_OKBTN"), TextSource.GetText("SUPPLIER_CANCELBTN"),
                           async (value) =>
                           {
                               PostalCode = value;
                               await OnPostalCodeChanged();
                           }, vm);
                   }));
            }
        }

        /// <summary>
        /// Only the first match is used. A null result, an empty list or a null first element
        /// leaves the address fields unchanged.
        /// </summary>
        private async Task OnPostalCodeChanged()
        {
            var postalCode = await GetPostalCodeModel();
            if (postalCode == null || postalCode.FirstOrDefault() == null)
                return;

            var firstPostalCode = postalCode.FirstOrDefault();
            // These assignments go through the setters, so they also clear the Province, Country
            // and City validation errors and notify the view.
            Province = firstPostalCode.Province;
            Country = firstPostalCode.Country;
            City = firstPostalCode.City;
        }

        /// <summary>
        /// Returns null without calling the service when PostalCode is null; an empty string still
        /// reaches GetAddressByPostalCode.
        /// </summary>
        private async Task<IEnumerable<PostalCodeModel>> GetPostalCodeModel()
        {
            if (PostalCode == null)
                return null;

            return await _commonService.GetAddressByPostalCode(PostalCode);
        }

        /// <summary>
        /// Closes the view without calling the supplier service.
        /// </summary>
        public IMvxCommand CancelCommand
        {
            get
            {
                return new MvxCommand(async () =>
                      {
                          await Navigator.Close(this);
                      });
            }
        }
        /// <summary>
        /// Required rules cover every field except Website. Length caps are 50 for names, company,
        /// phone, email and website, 40 for Address and 10 for PostalCode. City, Province and
        /// Country get only required rules; their cells set LessThan40Char.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => FirstName, TextSource.GetText("SUPPLIER_FIRSTNAMEREQUIRED"));

            Validator.AddRequiredRule(() => CompanyName, TextSource.GetText("SUPPLIER_COMPANYNAMEREQUIRED"));

            Validator.AddRequiredRule(() => City, TextSource.GetText("SUPPLIER_CITYREQUIRED"));
            Validator.AddRequiredRule(() => Province, TextSource.GetText("SUPPLIER_PROVINCEREQUIRED"));
            Validator.AddRequiredRule(() => Country, TextSource.GetText("SUPPLIER_COUNTRYREQUIRED"));

            // With ?. a null value compares null <= 50, which is false. So a null FirstName fails
            // both the required rule and this rule, while an empty string passes here (0 <= 50)
            // and fails only the required rule. CompanyName and Website instead pass their length
            // rules when empty.
            Validator.AddRule(nameof(FirstName), () => RuleResult.Assert(FirstName?.Length <= 50, TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));

            Validator.AddRequiredRule(() => LastName, TextSource.GetText("SUPPLIER_LASTNAMEREQUIRED"));
            Validator.AddRule(nameof(LastName), () => RuleResult.Assert(LastName?.Length <= 50, TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));

            Validator.AddRule(nameof(CompanyName), () => RuleResult.Assert(string.IsNullOrEmpty(CompanyName) || CompanyName.Length <= 50, TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));
            Validator.AddRequiredRule(() => Phone, TextSource.GetText("SUPPLIER_PHONEREQUIRED"));
            Validator.AddRule(nameof(Phone), () => RuleResult.Assert(Phone?.Length <= 50, TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));

            Validator.AddRequiredRule(() => Email, TextSource.GetText("SUPPLIER_EMAILREQUIRED"));
            Validator.AddRule(nameof(Email), () => RuleResult.Assert(Email?.Length <= 50, TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));

            Validator.AddRequiredRule(() => Address, TextSource.GetText("SUPPLIER_ADDRESSREQUIRED"));
            Validator.AddRule(nameof(Address), () => RuleResult.Assert(Address?.Length <= 40, TextSource.GetText("_MOBILE_LENGTHMORETHAN40")));

            Validator.AddRequiredRule(() => PostalCode, TextSource.GetText("SUPPLIER_POSTALCODEREQUIRED"));
            Validator.AddRule(nameof(PostalCode), () => RuleResult.Assert(PostalCode?.Length <= 10, TextSource.GetText("_MOBILE_LENGTHMORETHAN10")));

            Validator.AddRule(nameof(Website), () => RuleResult.Assert(string.IsNullOrEmpty(Website) || Website.Length <= 50, TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));
        }

        /// <summary>
        /// Runs the base validation first, then has every ValidatedItemModel cell in a freshly
        /// built Items array raise its validation properties, then raises Items so the view
        /// re-reads the grid. The returned value is only the base result.
        /// </summary>
        public override bool Validate()
        {
            var isValid = base.Validate();
            foreach (var row in Items)
            {
                foreach (var item in row.OfType<ValidatedItemModel>())
                {
                    item.RaiseValidationProperties();
                }
            }
            RaisePropertyChanged(() => Items);
            return isValid;
        }

        /// <summary>
        /// Lets outside code make the grid re-read its cells.
        /// </summary>
        public void RaiseItems()
        {
            RaisePropertyChanged(() => Items);
        }

        /// <summary>
        /// Only Edit makes Item.IsEditable true; Read and PostalCode cells report false.
        /// </summary>
        public enum TypeOfCell
        {
            Read,
            Edit,
            PostalCode
        }

        /// <summary>
        /// Five rows: first and last name; company, phone and email; address, postal code, city and
        /// province; country; and website. Each Item gets the property name as its validation key
        /// and lambdas that go through the view-model properties. An edit in a cell therefore takes
        /// the same path as a direct property set. Titles are localized; hints are fixed strings.
        /// </summary>
        private Item[][] CreateItems()
        {
            return new Item[][]
            {
                new Item[]
                {
                    new Item(this,nameof(FirstName))
                    {
                        Title = TextSource.GetText("SUPPLIER_FIRSTNAME"),
                        SetTextAction = (s) => FirstName = s,
                        GetText =() => FirstName,
                        Type = TypeOfCell.Edit,
                        Hint = "James"
                    },

                    new Item(this,nameof(LastName))
                    {
                        Title = TextSource.GetText("SUPPLIER_LASTNAME"),
                        SetTextAction = (s) => LastName = s,
                        GetText =() => LastName,
                        Type = TypeOfCell.Edit,
                        Hint = "Bond"
                    }
                },

                new Item[]
                {
                    new Item(this,nameof(CompanyName))
                    {
                        Title = TextSource.GetText("SUPPLIER_COMPANYNAME"),
                        SetTextAction = (s) => CompanyName = s,
                        GetText =() => CompanyName,
                        Type = TypeOfCell.Edit,
                        Hint = "Company"
                    },
                     new Item(this,nameof(Phone))
                    {
                        Title = TextSource.GetText("SUPPLIER_PHONE"),
                        SetTextAction = (s) => Phone = s,
                        GetText =() => Phone,
                        Type = TypeOfCell.Edit,
                        Hint = "Phone"
                    },
                     new Item(this,nameof(Email))
                    {
                        Title = TextSource.GetText("SUPPLIER_EMAIL"),
                        SetTextAction = (s) => Email = s,
                        GetText =() => Email,
                        Type = TypeOfCell.Edit,
                        Hint = "email@gmail.com"
                    }
                },


                new Item[]
                {


                    new Item(this,nameof(Address))
                    {
                        Title = TextSource.GetText("SUPPLIER_LEGENDADDRESS"),
                        SetTextAction = (s) => Address = s,
                        GetText =() => Address,
                        Type = TypeOfCell.Edit,
                        Hint = "Template Address"
                    },
                    new Item(this,nameof(PostalCode))
                    {
                        Title = TextSource.GetText("_MOBILE_POSTALCODE"),
                        SetTextAction = (s) => PostalCode = s,
                        GetText = () => PostalCode,
                        Type = TypeOfCell.PostalCode,
                        Hint="0000",
                    },

                    new Item(this,nameof(City))
                    {
                        Title = TextSource.GetText("SUPPLIER_CITY"),
                        GetText = () => City,
                        SetTextAction = (s) => City = s,
                        Type = TypeOfCell.Edit,
                        LessThan40Char = true,
                    },

                    new Item(this,nameof(Province))
                    {
                        Title =  TextSource.GetText("_MOBILE_PROVINCE"),
                        GetText =() => Province,
                        SetTextAction = (s) => Province = s,
                        Type = TypeOfCell.Edit,
                        LessThan40Char = true,
                    }

                },

                new Item[]
                {

                    new Item(this,nameof(Country))
                    {
                        Title = TextSource.GetText("SUPPLIER_COUNTRY"),
                        GetText = () => Country,
                        SetTextAction = (s) => Country = s,
                        Type = TypeOfCell.Edit,
                        LessThan40Char = true,
                    }
                },
                new  Item[]
                {
                    new Item(this,nameof(Website))
                    {
                        Title = TextSource.GetText("SUPPLIER_WEBSITE"),
                        SetTextAction = (s) => Website = s,
                        GetText =() => Website,
                        Type = TypeOfCell.Edit,
                        Hint = "company.com"
                    }
                }
            };
        }

        /// <summary>
        /// A grid cell that holds no value of its own. Text delegates to GetText and SetTextAction,
        /// so the owning view model stays the single source of the data.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            private string _hint;
            private string _title;
            public Action<string> SetTextAction;
            /// <summary>
            /// The Text getter calls GetText without a null check, so every cell must be given one.
            /// </summary>
            public Func<string> GetText;

            public TypeOfCell Type { get; set; }
            public bool IsEditable => Type == TypeOfCell.Edit;
            public bool LessThan40Char { get; set; }

            public string Hint 
            { 
                get { return _hint; }
                set { SetProperty(ref _hint, value); }
            }
            public string Title 
            {
                get { return _title; }
                set { SetProperty(ref _title, value); }
            }

            public string Text
            {
                get { return GetText(); }
                set
                {
                    // SetTextAction is null-checked. After it runs, the cell raises Text, while
                    // the view-model setter it called has raised its own property.
                    SetTextAction?.Invoke(value);
                    RaisePropertyChanged(() => Text);
                }
            }

            /// <summary>
            /// Passes the parent as the validator owner, with a key equal to the view-model
            /// property name.
            /// </summary>
            public Item(IValidatorOwner parent, string key) : base(parent, key, false)
            {
            }

            /// <summary>
            /// Writes through SetTextAction, so the backing property becomes an empty string rather
            /// than null. That fails the required rule but passes the length rule.
            /// </summary>
            public void Clear()
            {
                Text = "";
            }
        }
    }
}

namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings {
        
        internal static string MOVECHOOSER_FIRSTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("MOVECHOOSER_FIRSTNAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_LASTNAME {
            get {
                return ResourceManager.GetString("MOVECHOOSER_LASTNAME", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_LASTNAMELENGTH {
            get {
                return ResourceManager.GetString("MOVECHOOSER_LASTNAMELENGTH", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_LASTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("MOVECHOOSER_LASTNAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_MOVENUMBER {
            get {
                return ResourceManager.GetString("MOVECHOOSER_MOVENUMBER", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_MOVENUMBERREQUIRED {
            get {
                return ResourceManager.GetString("MOVECHOOSER_MOVENUMBERREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_MOVEPROFILE {
            get {
                return ResourceManager.GetString("MOVECHOOSER_MOVEPROFILE", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_MOVETO {
            get {
                return ResourceManager.GetString("MOVECHOOSER_MOVETO", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_REFNUMBER {
            get {
                return ResourceManager.GetString("MOVECHOOSER_REFNUMBER", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_SUBMITBTN {
            get {
                return ResourceManager.GetString("MOVECHOOSER_SUBMITBTN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ADDDEPENDANTBTN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ADDDEPENDANTBTN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ADDRESS {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ADDRESS", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ADDRESSREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ADDRESSREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ADDVEHICLEBTN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ADDVEHICLEBTN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_APPRAISEDVALUE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_APPRAISEDVALUE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_APPRAISEDVALUETOOLTIP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_APPRAISEDVALUETOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_BASICINFOTITLE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_BASICINFOTITLE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_CANCELBTN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_CITY {
            get {
                return ResourceManager.GetString("MOVEPROFILE_CITY", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_CITYREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_CITYREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_CLOSEDATE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_CLOSEDATE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_CLOSEDATEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_CLOSEDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_COUNTRY {
            get {
                return ResourceManager.GetString("MOVEPROFILE_COUNTRY", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_COUNTRYREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_COUNTRYREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DEPENDANTGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DEPENDANTGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DEPENDANTRELATION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DEPENDANTRELATION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DEPENDANTRELATIONREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DEPENDANTRELATIONREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DEPRELOCATING {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DEPRELOCATING", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DESTADDRESS {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DESTADDRESS", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DESTDESCRIPTION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DESTDESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DESTDESCRIPTIONREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DESTDESCRIPTIONREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DESTINATION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DESTINATION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DESTINATIONGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DESTINATIONGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DESTINTENTION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DESTINTENTION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DISCLOSURECONSENT {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DISCLOSURECONSENT", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_DOB {
            get {
                return ResourceManager.GetString("MOVEPROFILE_DOB", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_EDITBTN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_EDITBTN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_FAMILYDETAILTITLE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_FAMILYDETAILTITLE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_FIRSTNAME {
            get {
                return ResourceManager.GetString("MOVEPROFILE_FIRSTNAME", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_FIRSTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_FIRSTNAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_FUNDCALCCHANGDLG {
            get {
                return ResourceManager.GetString("MOVEPROFILE_FUNDCALCCHANGDLG", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_FUNDESTCALCCHANGDLG {
            get {
                return ResourceManager.GetString("MOVEPROFILE_FUNDESTCALCCHANGDLG", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_FUNDESTSAVESUCCESSDLD {
            get {
                return ResourceManager.GetString("MOVEPROFILE_FUNDESTSAVESUCCESSDLD", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_FUNDSAVESUCCESSDLD {
            get {
                return ResourceManager.GetString("MOVEPROFILE_FUNDSAVESUCCESSDLD", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_GENDER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_GENDER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_GENDERFEMALE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_GENDERFEMALE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_GENDERMALE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_GENDERMALE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_HAVEDEPENDANT {
            get {
                return ResourceManager.GetString("MOVEPROFILE_HAVEDEPENDANT", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_HOMEOWNER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_HOMEOWNER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_HOMEOWNERINTENTION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_HOMEOWNERINTENTION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_HOMEOWNERORRENTER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_HOMEOWNERORRENTER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_HOMEPHONE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_HOMEPHONE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_INSTRUCTION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_INTENTIONREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_INTENTIONREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_INTNUMBER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_INTNUMBER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ISCOOWNED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ISCOOWNED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ISCORENTED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ISCORENTED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ISFIRSTMOVE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ISFIRSTMOVE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ISINCOMEPRODUCING {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ISINCOMEPRODUCING", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ISINCOMEPRODUCING2 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ISINCOMEPRODUCING2", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LASTNAME {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LASTNAME", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LASTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LASTNAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LISTININGDATE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LISTININGDATE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LISTININGDATETOOLTIP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LISTININGDATETOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LISTININGEXPIRYDATE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LISTININGEXPIRYDATE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LISTININGEXPIRYDATETOOLTIP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LISTININGEXPIRYDATETOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LISTPRICE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LISTPRICE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LISTPRICETOOLTIP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LISTPRICETOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LOCATEDINTHIRDLOC {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LOCATEDINTHIRDLOC", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LOCATIONLTSGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LOCATIONLTSGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LONGTERMSTORAGE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LONGTERMSTORAGE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_LOTSIZEOVER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_LOTSIZEOVER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAILINDADDRINSTR {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAILINDADDRINSTR", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAILINGADDRESSGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAILINGADDRESSGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAKEMODELREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAKEMODELREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MARITALSTATUS {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MARITALSTATUS", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MARITALSTATUSREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MARITALSTATUSREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXLENGTH1000 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXLENGTH1000", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXLENGTH20 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXLENGTH20", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXLENGTH255 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXLENGTH255", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXLENGTH30 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXLENGTH30", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXLENGTH40 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXLENGTH40", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXLENGTH50 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXLENGTH50", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXLENGTH500 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXLENGTH500", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXVALUE20 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXVALUE20", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXVALUE50 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXVALUE50", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MAXVALUE99 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MAXVALUE99", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MEMBERINFOGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MEMBERINFOGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MIDDLENAME {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MIDDLENAME", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MINVALUE1 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MINVALUE1", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MISCELLTITLE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MISCELLTITLE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MOBILEPHONE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MOBILEPHONE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MONTHRENT {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MONTHRENT", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MONTHRENTREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MONTHRENTREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MOVEDETAILTITLE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MOVEDETAILTITLE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MOVEINFOGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MOVEINFOGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MOVENUMBER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MOVENUMBER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MOVETYPE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MOVETYPE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MOVETYPECHANGDLG {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MOVETYPECHANGDLG", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_MOVETYPESAVESUCCESSDLD {
            get {
                return ResourceManager.GetString("MOVEPROFILE_MOVETYPESAVESUCCESSDLD", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_NOLBL {
            get {
                return ResourceManager.GetString("MOVEPROFILE_NOLBL", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_NONFUTUREDATE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_NONFUTUREDATE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_NONNEGATIVE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_NONNEGATIVE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_NUMBER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_NUMBER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_NUMBERACRES {
            get {
                return ResourceManager.GetString("MOVEPROFILE_NUMBERACRES", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_NUMBERACRESREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_NUMBERACRESREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_OCCUPIEDPERC {
            get {
                return ResourceManager.GetString("MOVEPROFILE_OCCUPIEDPERC", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_OCCUPIEDPERCREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_OCCUPIEDPERCREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_OKBTN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_OKBTN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ORIGIN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ORIGIN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ORIGINALDATE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ORIGINALDATE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ORIGINALDATEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ORIGINALDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ORIGINALPRICE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ORIGINALPRICE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ORIGINALPRICEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ORIGINALPRICEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_OWNEDANDSOLDPROP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_OWNEDANDSOLDPROP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PERCCOWNED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PERCCOWNED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PERCCOWNEDREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PERCCOWNEDREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PERCENTAGE100 {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PERCENTAGE100", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PETINFOGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PETINFOGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PETSNUMBER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PETSNUMBER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PETSTRAVELMETHOD {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PETSTRAVELMETHOD", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PETSTYPE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PETSTYPE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PETSTYPETOOLTIP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PETSTYPETOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PHONEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PHONEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_POSTALCODE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_POSTALCODE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_POSTALCODEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_POSTALCODEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PRINCIPALRESIDENCEGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PRINCIPALRESIDENCEGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PROVINCE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PROVINCE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PROVINCEOTHERREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PROVINCEOTHERREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PROVINCEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PROVINCEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PURCHPRICE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PURCHPRICE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_PURCHPRICEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_PURCHPRICEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_REGISTEREDOWNERS {
            get {
                return ResourceManager.GetString("MOVEPROFILE_REGISTEREDOWNERS", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_REGISTEREDOWNERSREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_REGISTEREDOWNERSREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_RELOCATINGHG {
            get {
                return ResourceManager.GetString("MOVEPROFILE_RELOCATINGHG", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_RENTER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_RENTER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_RENTERINTENTION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_RENTERINTENTION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_REPLYREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_REPLYREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_RESERVIST {
            get {
                return ResourceManager.GetString("MOVEPROFILE_RESERVIST", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ROOMNUMBER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ROOMNUMBER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ROOMNUMBERREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ROOMNUMBERREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_ROOMNUMBERTOOLTIP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_ROOMNUMBERTOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SALEPRICE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SALEPRICE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SALEPRICEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SALEPRICEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SAVEBTN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SAVEBTN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SERVICECOUPLE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SERVICECOUPLE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SPOUSEINFOGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SPOUSEINFOGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SPOUSEMOVENUMBER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SPOUSEMOVENUMBER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SPOUSERELOCATING {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SPOUSERELOCATING", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_SUCCESSDLDHEAD {
            get {
                return ResourceManager.GetString("MOVEPROFILE_SUCCESSDLDHEAD", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_TIN {
            get {
                return ResourceManager.GetString("MOVEPROFILE_TIN", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_TINTOOLTIP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_TINTOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_TITLE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_TITLE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_USEPRINCIPALADDR {
            get {
                return ResourceManager.GetString("MOVEPROFILE_USEPRINCIPALADDR", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VALUEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VALUEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEINFOGROUP {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEINFOGROUP", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEINTENTION {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEINTENTION", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEMODEL {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEMODEL", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEPLATENUMBER {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEPLATENUMBER", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEPLATENUMBERREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEPLATENUMBERREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEPROVINCE {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEPROVINCE", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEPROVINCEOTHERREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEPROVINCEOTHERREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVEPROFILE_VEHICLEPROVINCEREQUIRED {
            get {
                return ResourceManager.GetString("MOVEPROFILE_VEHICLEPROVINCEREQUIRED", resourceCulture);
            }
        }
    }
}

/*
 * Exposes a set of localized text entries as internal static read-only string properties, each
 * resolving its value at the moment it is read rather than storing it. Every getter follows one
 * path: it passes a fixed key literal, identical to its own property name, together with the
 * shared resourceCulture value to ResourceManager.GetString and returns the result unchanged.
 * Because all getters read the same resourceCulture, that value acts as shared state: setting it
 * before reading any property decides which localized variant every later read returns. No getter
 * depends on another, so properties may be read in any order and any number of times.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings_fr_CA {
        
        /// <summary>
        /// Properties are ordered by key with the underscore sorting ahead of letters, as
        /// RE_HOMEOWNERRENTER before RECEIPTS_ALLBTN and RENT_IN_ADVANCED before RENTAL_CAR_CARRIER
        /// show. A new entry placed by that same rule keeps the list easy to scan, and placement
        /// has no effect on behaviour.
        /// </summary>
        internal static string PROFILE_LASTNAMEREQUIRED {
            get {
                // The string literal, not the property name, is what GetString matches. Renaming
                // the property leaves the lookup unchanged, while editing only the literal changes
                // which stored entry is read. Keep the two identical so a search for either finds
                // both.
                return ResourceManager.GetString("PROFILE_LASTNAMEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing is cached in a field: each read of this getter calls GetString again. If
        /// resourceCulture changes between two reads, the two reads can return different text.
        /// </summary>
        internal static string PROFILE_LEAVEPAGEDLG {
            get {
                return ResourceManager.GetString("PROFILE_LEAVEPAGEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        /// PROFILE_MAXLENGTH30 and PROFILE_MAXLENGTH50 are two separate entries whose digits are
        /// just part of the key text. These getters measure nothing and enforce no length; they
        /// only return the stored message.
        /// </summary>
        internal static string PROFILE_MAXLENGTH30 {
            get {
                return ResourceManager.GetString("PROFILE_MAXLENGTH30", resourceCulture);
            }
        }
        
        internal static string PROFILE_MAXLENGTH50 {
            get {
                return ResourceManager.GetString("PROFILE_MAXLENGTH50", resourceCulture);
            }
        }
        
        /// <summary>
        /// Static and parameterless, so callers read it without creating an instance of
        /// Strings_fr_CA. Being internal, it is visible only inside its own assembly.
        /// </summary>
        internal static string PROFILE_NAMETOOLTIP {
            get {
                return ResourceManager.GetString("PROFILE_NAMETOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        /// PROFILE_NEWEMAIL, PROFILE_NEWEMAILINVALID and PROFILE_NEWEMAILREQUIRED are looked up
        /// independently; reading one loads none of the others, so each key has to be present in
        /// the resource data on its own.
        /// </summary>
        internal static string PROFILE_NEWEMAIL {
            get {
                return ResourceManager.GetString("PROFILE_NEWEMAIL", resourceCulture);
            }
        }
        
        internal static string PROFILE_NEWEMAILINVALID {
            get {
                return ResourceManager.GetString("PROFILE_NEWEMAILINVALID", resourceCulture);
            }
        }
        
        internal static string PROFILE_NEWEMAILREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_NEWEMAILREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the same label, invalid and required triple as the new-email keys, with a
        /// separate literal in each getter. A typo in one literal affects only that one property,
        /// and the other two keep working.
        /// </summary>
        internal static string PROFILE_NEWPASS {
            get {
                return ResourceManager.GetString("PROFILE_NEWPASS", resourceCulture);
            }
        }
        
        internal static string PROFILE_NEWPASSINVALID {
            get {
                return ResourceManager.GetString("PROFILE_NEWPASSINVALID", resourceCulture);
            }
        }
        
        internal static string PROFILE_NEWPASSREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_NEWPASSREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// PROFILE_NOLBL and PROFILE_YESLBL sit far apart only because of key ordering; in code
        /// they share nothing, and each returns its own entry.
        /// </summary>
        internal static string PROFILE_NOLBL {
            get {
                return ResourceManager.GetString("PROFILE_NOLBL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the key and culture go to GetString, so any placeholder inside the stored text
        /// comes back unfilled. Any formatting of the returned string is left to whoever reads this
        /// property.
        /// </summary>
        internal static string PROFILE_NOTIFACTIVATE {
            get {
                return ResourceManager.GetString("PROFILE_NOTIFACTIVATE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter validates no number itself; it returns the text stored under
        /// PROFILE_NUMBERREQUIRED for the current resourceCulture.
        /// </summary>
        internal static string PROFILE_NUMBERREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_NUMBERREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// No comparison of passwords takes place here; the getter only returns the message stored
        /// under this key.
        /// </summary>
        internal static string PROFILE_PASSNOTMATCH {
            get {
                return ResourceManager.GetString("PROFILE_PASSNOTMATCH", resourceCulture);
            }
        }
        
        internal static string PROFILE_PASSREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_PASSREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The header and the body of this success message are two keys fetched by two separate
        /// GetString calls. Showing both means reading PROFILE_PASSSUCCESSDLGHEADER and
        /// PROFILE_PASSSUCCESSDLGTEXT once each.
        /// </summary>
        internal static string PROFILE_PASSSUCCESSDLGHEADER {
            get {
                return ResourceManager.GetString("PROFILE_PASSSUCCESSDLGHEADER", resourceCulture);
            }
        }
        
        internal static string PROFILE_PASSSUCCESSDLGTEXT {
            get {
                return ResourceManager.GetString("PROFILE_PASSSUCCESSDLGTEXT", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry is distinct from REGISTRATION_PASSWORD further down. The two keys differ, so
        /// their stored wording may differ and changing one never changes the other.
        /// </summary>
        internal static string PROFILE_PASSWORD {
            get {
                return ResourceManager.GetString("PROFILE_PASSWORD", resourceCulture);
            }
        }
        
        internal static string PROFILE_PHONE {
            get {
                return ResourceManager.GetString("PROFILE_PHONE", resourceCulture);
            }
        }
        
        /// <summary>
        /// PROFILE_PHONE, PROFILE_PHONEEXT and PROFILE_PHONEREQUIRED share a prefix but nothing
        /// else. The extension text is a key of its own and is not built by appending to the phone
        /// text.
        /// </summary>
        internal static string PROFILE_PHONEEXT {
            get {
                return ResourceManager.GetString("PROFILE_PHONEEXT", resourceCulture);
            }
        }
        
        internal static string PROFILE_PHONEREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_PHONEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned as stored, with no substitution. Any name or value that the message should
        /// contain would have to be combined with it by the caller.
        /// </summary>
        internal static string PROFILE_PROFILESUCCESS {
            get {
                return ResourceManager.GetString("PROFILE_PROFILESUCCESS", resourceCulture);
            }
        }
        
        internal static string PROFILE_ROLES {
            get {
                return ResourceManager.GetString("PROFILE_ROLES", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns a single string for the salutation key; any list of salutation choices is not
        /// produced by this getter.
        /// </summary>
        internal static string PROFILE_SALUTATION {
            get {
                return ResourceManager.GetString("PROFILE_SALUTATION", resourceCulture);
            }
        }
        
        internal static string PROFILE_SAVEBTN {
            get {
                return ResourceManager.GetString("PROFILE_SAVEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The answer keys spell the full word (SECURANSWER, SECURANSWERREQUIRED), but the
        /// question-required key is shortened to SECURQUESTREQUIRED while its label is
        /// SECURQUESTION. Copy literals exactly as shown, because a mismatch only shows up when the
        /// property is read.
        /// </summary>
        internal static string PROFILE_SECURANSWER {
            get {
                return ResourceManager.GetString("PROFILE_SECURANSWER", resourceCulture);
            }
        }
        
        internal static string PROFILE_SECURANSWERREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_SECURANSWERREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// This question label and its required message use different stems, QUESTION and QUEST.
        /// Each getter still passes its own name as the key, so the pair stays consistent as long
        /// as no one edits a literal.
        /// </summary>
        internal static string PROFILE_SECURQUESTION {
            get {
                return ResourceManager.GetString("PROFILE_SECURQUESTION", resourceCulture);
            }
        }
        
        internal static string PROFILE_SECURQUESTREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_SECURQUESTREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// PROFILE_SIGNOUTBTN, PROFILE_SUBMITBTN and PROFILE_SAVEBTN end in BTN but are plain
        /// strings like every other property. Nothing here ties them to a control.
        /// </summary>
        internal static string PROFILE_SIGNOUTBTN {
            get {
                return ResourceManager.GetString("PROFILE_SIGNOUTBTN", resourceCulture);
            }
        }
        
        internal static string PROFILE_SUBMITBTN {
            get {
                return ResourceManager.GetString("PROFILE_SUBMITBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Six PROFILE_ keys deal with the transit number. Only this one spells out TRANSITNUMBER;
        /// the other five shorten it to TRANSITNUM (CONFIRM, CONFIRMREQUIRED, LENGTH, NOTMATCH,
        /// REQUIRED). A key typed as TRANSITNUMBERLENGTH would not match anything listed here.
        /// </summary>
        internal static string PROFILE_TRANSITNUMBER {
            get {
                return ResourceManager.GetString("PROFILE_TRANSITNUMBER", resourceCulture);
            }
        }
        
        internal static string PROFILE_TRANSITNUMCONFIRM {
            get {
                return ResourceManager.GetString("PROFILE_TRANSITNUMCONFIRM", resourceCulture);
            }
        }
        
        internal static string PROFILE_TRANSITNUMCONFIRMREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_TRANSITNUMCONFIRMREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter checks no length; it returns the message text stored under
        /// PROFILE_TRANSITNUMLENGTH.
        /// </summary>
        internal static string PROFILE_TRANSITNUMLENGTH {
            get {
                return ResourceManager.GetString("PROFILE_TRANSITNUMLENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like PROFILE_PASSNOTMATCH, this only supplies text. No matching logic lives in the
        /// property.
        /// </summary>
        internal static string PROFILE_TRANSITNUMNOTMATCH {
            get {
                return ResourceManager.GetString("PROFILE_TRANSITNUMNOTMATCH", resourceCulture);
            }
        }
        
        internal static string PROFILE_TRANSITNUMREQUIRED {
            get {
                return ResourceManager.GetString("PROFILE_TRANSITNUMREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last PROFILE_ entry; the keys that follow start with other prefixes, ordered
        /// by the same rule.
        /// </summary>
        internal static string PROFILE_YESLBL {
            get {
                return ResourceManager.GetString("PROFILE_YESLBL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key and the property name are the same opaque letter string. As with every entry,
        /// GetString matches the literal, so it has to stay exactly as written for the lookup to
        /// find its text.
        /// </summary>
        internal static string PUHMTOFFNRQBDGHL {
            get {
                return ResourceManager.GetString("PUHMTOFFNRQBDGHL", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key separates words with underscores, unlike the run-together PROFILE_ keys, and
        /// the underscore is part of what GetString matches.
        /// </summary>
        internal static string PURCHASER_NAME_REQUIRED {
            get {
                return ResourceManager.GetString("PURCHASER_NAME_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another opaque key whose literal equals its property name. It is read the same way as
        /// the named entries, with no special handling.
        /// </summary>
        internal static string PVEDJEKTOQOJQYTE {
            get {
                return ResourceManager.GetString("PVEDJEKTOQOJQYTE", resourceCulture);
            }
        }
        
        /// <summary>
        /// QCVFNLRPMGMCHFMF through QXCWCRWCHMOLBSOC are six opaque keys read the same way as every
        /// other getter. Each string must be reproduced exactly, since nothing else identifies the
        /// entry.
        /// </summary>
        internal static string QCVFNLRPMGMCHFMF {
            get {
                return ResourceManager.GetString("QCVFNLRPMGMCHFMF", resourceCulture);
            }
        }
        
        internal static string QKIUOXIAOPEPPSCM {
            get {
                return ResourceManager.GetString("QKIUOXIAOPEPPSCM", resourceCulture);
            }
        }
        
        internal static string QPLHCYSVFVKJFACT {
            get {
                return ResourceManager.GetString("QPLHCYSVFVKJFACT", resourceCulture);
            }
        }
        
        internal static string QQSQAAWBBUTMXOAM {
            get {
                return ResourceManager.GetString("QQSQAAWBBUTMXOAM", resourceCulture);
            }
        }
        
        internal static string QVKJIOQGWQQPXLOO {
            get {
                return ResourceManager.GetString("QVKJIOQGWQQPXLOO", resourceCulture);
            }
        }
        
        internal static string QXCWCRWCHMOLBSOC {
            get {
                return ResourceManager.GetString("QXCWCRWCHMOLBSOC", resourceCulture);
            }
        }
        
        /// <summary>
        /// RE_HOMEOWNERRENTER comes before the RECEIPTS_ keys because the underscore sorts ahead of
        /// letters in this listing, even though RE_ and REC share their first two characters.
        /// </summary>
        internal static string RE_HOMEOWNERRENTER {
            get {
                return ResourceManager.GetString("RE_HOMEOWNERRENTER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RECEIPTS_ button keys ALLBTN, ASSIGNEDBTN, AVAILABLEBTN and SUBMITTEDBTN sit beside
        /// status keys with an ST suffix. ASSIGNEDST, AVAILABLEST and SUBMITTEDST match three of
        /// the buttons; ALLBTN has no ST partner, and UNKNOWNST has no button.
        /// </summary>
        internal static string RECEIPTS_ALLBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_ALLBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_ASSIGNEDBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_ASSIGNEDBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_ASSIGNEDST {
            get {
                return ResourceManager.GetString("RECEIPTS_ASSIGNEDST", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_AVAILABLEBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_AVAILABLEBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_AVAILABLEST {
            get {
                return ResourceManager.GetString("RECEIPTS_AVAILABLEST", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_CANCELBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_CREATEEXPENSEBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_CREATEEXPENSEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// RECEIPTS_DELETEBTN, RECEIPTS_DELETERECEIPT and RECEIPTS_DELETERECEIPTDLG are three
        /// distinct entries. They are read separately, and no getter composes one from another.
        /// </summary>
        internal static string RECEIPTS_DELETEBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_DELETEBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_DELETERECEIPT {
            get {
                return ResourceManager.GetString("RECEIPTS_DELETERECEIPT", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_DELETERECEIPTDLG {
            get {
                return ResourceManager.GetString("RECEIPTS_DELETERECEIPTDLG", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_DOWNLOADBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_DOWNLOADBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// RECEIPTS_FROM and RECEIPTS_TO are separate keys, just as RELOCATION_FROM and
        /// RELOCATION_TO are. Each of the four is looked up on its own and may hold different text.
        /// </summary>
        internal static string RECEIPTS_FROM {
            get {
                return ResourceManager.GetString("RECEIPTS_FROM", resourceCulture);
            }
        }
        
        /// <summary>
        /// RECEIPTS_MULTIPAGERECEIPTSBTN and RECEIPTS_SINGLEPAGERECEIPTSBTN differ only in their
        /// prefix word. Keep the plural RECEIPTS inside each literal.
        /// </summary>
        internal static string RECEIPTS_MULTIPAGERECEIPTSBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_MULTIPAGERECEIPTSBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_RECEIPTDETAILS {
            get {
                return ResourceManager.GetString("RECEIPTS_RECEIPTDETAILS", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_RECEIPTFILE {
            get {
                return ResourceManager.GetString("RECEIPTS_RECEIPTFILE", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_SELECTFILESBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_SELECTFILESBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_SINGLEPAGERECEIPTSBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_SINGLEPAGERECEIPTSBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_STATUS {
            get {
                return ResourceManager.GetString("RECEIPTS_STATUS", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_SUBMITTEDBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_SUBMITTEDBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_SUBMITTEDST {
            get {
                return ResourceManager.GetString("RECEIPTS_SUBMITTEDST", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_TO {
            get {
                return ResourceManager.GetString("RECEIPTS_TO", resourceCulture);
            }
        }
        
        /// <summary>
        /// RECEIPTS_UNKNOWNST is an ordinary key like the other status keys; no getter here falls
        /// back to it when another lookup finds nothing.
        /// </summary>
        internal static string RECEIPTS_UNKNOWNST {
            get {
                return ResourceManager.GetString("RECEIPTS_UNKNOWNST", resourceCulture);
            }
        }
        
        /// <summary>
        /// RECEIPTS_UPLOAD and RECEIPTS_UPLOADBTN are two separate entries, and the BTN suffix is
        /// part of the second key.
        /// </summary>
        internal static string RECEIPTS_UPLOAD {
            get {
                return ResourceManager.GetString("RECEIPTS_UPLOAD", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_UPLOADBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_UPLOADBTN", resourceCulture);
            }
        }
        
        internal static string RECEIPTS_VIEWEXPENSEBTN {
            get {
                return ResourceManager.GetString("RECEIPTS_VIEWEXPENSEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Five RECON_CONSENT_ keys (DESCRIPTION, DIALOG, PLEASE_CONFIRM, QUESTION, TITLE) each
        /// return one piece of text. Assembling them into one display is left to the caller, in
        /// whatever order it needs.
        /// </summary>
        internal static string RECON_CONSENT_DESCRIPTION {
            get {
                return ResourceManager.GetString("RECON_CONSENT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string RECON_CONSENT_DIALOG {
            get {
                return ResourceManager.GetString("RECON_CONSENT_DIALOG", resourceCulture);
            }
        }
        
        internal static string RECON_CONSENT_PLEASE_CONFIRM {
            get {
                return ResourceManager.GetString("RECON_CONSENT_PLEASE_CONFIRM", resourceCulture);
            }
        }
        
        internal static string RECON_CONSENT_QUESTION {
            get {
                return ResourceManager.GetString("RECON_CONSENT_QUESTION", resourceCulture);
            }
        }
        
        internal static string RECON_CONSENT_TITLE {
            get {
                return ResourceManager.GetString("RECON_CONSENT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The REGISTRATION_ group that starts here repeats several PROFILE_ concepts (password,
        /// security question and answer, last name) under its own keys, so the two groups can be
        /// worded differently.
        /// </summary>
        internal static string REGISTRATION_BACKBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_BACKBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// REGISTRATION_CANCELACCOUNTCONFIRM and REGISTRATION_CANCELACCOUNTCREATION share a stem
        /// but are read as two unrelated entries.
        /// </summary>
        internal static string REGISTRATION_CANCELACCOUNTCONFIRM {
            get {
                return ResourceManager.GetString("REGISTRATION_CANCELACCOUNTCONFIRM", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_CANCELACCOUNTCREATION {
            get {
                return ResourceManager.GetString("REGISTRATION_CANCELACCOUNTCREATION", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_CANCELBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_CLOSEBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_CLOSEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The confirm-email label and its required message are separate keys, and the mismatch
        /// text is a third key, REGISTRATION_EMAILNOTMATCH.
        /// </summary>
        internal static string REGISTRATION_CONFIRMEMAIL {
            get {
                return ResourceManager.GetString("REGISTRATION_CONFIRMEMAIL", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_CONFIRMEMAILREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_CONFIRMEMAILREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// REGISTRATION_COSDATE and REGISTRATION_COSDATEREQUIRED mirror RELOCATION_COSDATE and
        /// RELOCATION_COLUMNCOSDATE further down by name only; each of the four is looked up by its
        /// own literal.
        /// </summary>
        internal static string REGISTRATION_COSDATE {
            get {
                return ResourceManager.GetString("REGISTRATION_COSDATE", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_COSDATEREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_COSDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_DESTINATION {
            get {
                return ResourceManager.GetString("REGISTRATION_DESTINATION", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_EMAIL {
            get {
                return ResourceManager.GetString("REGISTRATION_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key ends in EMAILISINVALID, while the profile counterpart is
        /// PROFILE_NEWEMAILINVALID with no IS. The literals are not interchangeable.
        /// </summary>
        internal static string REGISTRATION_EMAILISINVALID {
            get {
                return ResourceManager.GetString("REGISTRATION_EMAILISINVALID", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_EMAILNOTMATCH {
            get {
                return ResourceManager.GetString("REGISTRATION_EMAILNOTMATCH", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_EMAILREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_EMAILREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_EMAILSUCCESSMSG {
            get {
                return ResourceManager.GetString("REGISTRATION_EMAILSUCCESSMSG", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_FINISHBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_FINISHBTN", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_FIRSTNAME {
            get {
                return ResourceManager.GetString("REGISTRATION_FIRSTNAME", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_FIRSTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_FIRSTNAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_HEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        /// REGISTRATION_INVALIDREGISTRATIONLINK and REGISTRATION_INVALIDTOKEN only return message
        /// text; neither getter checks a link or a token.
        /// </summary>
        internal static string REGISTRATION_INVALIDREGISTRATIONLINK {
            get {
                return ResourceManager.GetString("REGISTRATION_INVALIDREGISTRATIONLINK", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_INVALIDTOKEN {
            get {
                return ResourceManager.GetString("REGISTRATION_INVALIDTOKEN", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_LANGPREF {
            get {
                return ResourceManager.GetString("REGISTRATION_LANGPREF", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_LANGPREFREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_LANGPREFREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_LASTNAME {
            get {
                return ResourceManager.GetString("REGISTRATION_LASTNAME", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_LASTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_LASTNAMEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The header keys REGISTRATION_LINKCONFIRMCLIENTHEADER, REGISTRATION_MOVECONFIRMHEADER,
        /// REGISTRATION_MOVEREGHEADER, REGISTRATION_PASSHEADER,
        /// REGISTRATION_SETUPACCOUNTCLIENTHEADER and REGISTRATION_USERNAMEHEADER are all
        /// independent lookups.
        /// </summary>
        internal static string REGISTRATION_LINKCONFIRMCLIENTHEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_LINKCONFIRMCLIENTHEADER", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_MOVECONFIRMHEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_MOVECONFIRMHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The move-number label, its instruction text (INSTR) and its required message are three
        /// keys. The same label, INSTR and REQUIRED pattern appears again for TEMPPASS and
        /// VERIFCODE.
        /// </summary>
        internal static string REGISTRATION_MOVENUMBER {
            get {
                return ResourceManager.GetString("REGISTRATION_MOVENUMBER", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_MOVENUMBERINSTR {
            get {
                return ResourceManager.GetString("REGISTRATION_MOVENUMBERINSTR", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_MOVENUMBERREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_MOVENUMBERREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_MOVEREGHEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_MOVEREGHEADER", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_NEXTBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_NEXTBTN", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_OKBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_OKBTN", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_ORIGIN {
            get {
                return ResourceManager.GetString("REGISTRATION_ORIGIN", resourceCulture);
            }
        }
        
        /// <summary>
        /// REGISTRATION_PASSCONFIRM and REGISTRATION_PASSCONFIRMREQUIRED pair with
        /// REGISTRATION_PASSNOTMATCH, but the getters share no state, and each returns only its own
        /// entry.
        /// </summary>
        internal static string REGISTRATION_PASSCONFIRM {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSCONFIRM", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSCONFIRMREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSCONFIRMREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSHEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSHEADER", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSINVALID {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSINVALID", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSNOTMATCH {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSNOTMATCH", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four numbered REGISTRATION_PASSRULE keys are separate properties with no indexed
        /// access. Reading all four means naming REGISTRATION_PASSRULE1 through
        /// REGISTRATION_PASSRULE4 one by one, and adding a fifth rule needs a new property with the
        /// literal REGISTRATION_PASSRULE5.
        /// </summary>
        internal static string REGISTRATION_PASSRULE1 {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSRULE1", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSRULE2 {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSRULE2", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSRULE3 {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSRULE3", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSRULE4 {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSRULE4", resourceCulture);
            }
        }
        
        /// <summary>
        /// REGISTRATION_PASSRULETITLE sorts after the numbered rules because its key continues with
        /// letters after PASSRULE.
        /// </summary>
        internal static string REGISTRATION_PASSRULETITLE {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSRULETITLE", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_PASSWORD {
            get {
                return ResourceManager.GetString("REGISTRATION_PASSWORD", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_REGISTERBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_REGISTERBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The registration success header and message each come in a plain form and a CLIENT form,
        /// four keys in all. Choosing between them is not done here; whoever reads them must pick
        /// the property it needs.
        /// </summary>
        internal static string REGISTRATION_REGISTRATIONSUCCESSHEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_REGISTRATIONSUCCESSHEADER", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_REGISTRATIONSUCCESSHEADERCLIENT {
            get {
                return ResourceManager.GetString("REGISTRATION_REGISTRATIONSUCCESSHEADERCLIENT", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_REGISTRATIONSUCCESSMSG {
            get {
                return ResourceManager.GetString("REGISTRATION_REGISTRATIONSUCCESSMSG", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_REGISTRATIONSUCCESSMSGCLIENT {
            get {
                return ResourceManager.GetString("REGISTRATION_REGISTRATIONSUCCESSMSGCLIENT", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_SECURANSWER {
            get {
                return ResourceManager.GetString("REGISTRATION_SECURANSWER", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_SECURANSWERREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_SECURANSWERREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The registration security question keys repeat the PROFILE_ spellings exactly:
        /// SECURQUESTION for the label and SECURQUESTREQUIRED for the required message.
        /// </summary>
        internal static string REGISTRATION_SECURQUESTION {
            get {
                return ResourceManager.GetString("REGISTRATION_SECURQUESTION", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_SECURQUESTREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_SECURQUESTREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_SETUPACCOUNTCLIENTHEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_SETUPACCOUNTCLIENTHEADER", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_SUBMITBTN {
            get {
                return ResourceManager.GetString("REGISTRATION_SUBMITBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The temporary-password label, instruction and required message follow the same label,
        /// INSTR and REQUIRED trio as the move number and the verification code.
        /// </summary>
        internal static string REGISTRATION_TEMPPASS {
            get {
                return ResourceManager.GetString("REGISTRATION_TEMPPASS", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_TEMPPASSINSTR {
            get {
                return ResourceManager.GetString("REGISTRATION_TEMPPASSINSTR", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_TEMPPASSREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_TEMPPASSREQUIRED", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_USERNAMEHEADER {
            get {
                return ResourceManager.GetString("REGISTRATION_USERNAMEHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        /// These are the last of the trio keys: REGISTRATION_VERIFCODE, REGISTRATION_VERIFCODEINSTR
        /// and REGISTRATION_VERIFCODEREQUIRED. Note the shortened VERIF in every one of them.
        /// </summary>
        internal static string REGISTRATION_VERIFCODE {
            get {
                return ResourceManager.GetString("REGISTRATION_VERIFCODE", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_VERIFCODEINSTR {
            get {
                return ResourceManager.GetString("REGISTRATION_VERIFCODEINSTR", resourceCulture);
            }
        }
        
        internal static string REGISTRATION_VERIFCODEREQUIRED {
            get {
                return ResourceManager.GetString("REGISTRATION_VERIFCODEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key uses underscores between words, unlike most other REGISTRATION_ keys, so it
        /// sorts after REGISTRATION_VERIFCODEREQUIRED under the listing order.
        /// </summary>
        internal static string REGISTRATION_WITH_NEW_PROFESSIONAL_ASSOCIATE {
            get {
                return ResourceManager.GetString("REGISTRATION_WITH_NEW_PROFESSIONAL_ASSOCIATE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RELOCATION_ keys often come in pairs, a plain key and a COLUMN one (AUTHDATE and
        /// COLUMNAUTHDATE, COSDATE and COLUMNCOSDATE, DESTINATION and COLUMNDESTINATION, and so
        /// on). Each pair is two separate entries, so a wording change has to be made in both if
        /// the two should match.
        /// </summary>
        internal static string RELOCATION_AUTHDATE {
            get {
                return ResourceManager.GetString("RELOCATION_AUTHDATE", resourceCulture);
            }
        }
        
        /// <summary>
        /// RELOCATION_CLOSEDST, RELOCATION_OPENST, RELOCATION_PENDINGST and RELOCATION_RECONCILEDST
        /// are the status keys with the ST suffix, scattered through the group by key order. No
        /// getter maps any status value to them.
        /// </summary>
        internal static string RELOCATION_CLOSEDST {
            get {
                return ResourceManager.GetString("RELOCATION_CLOSEDST", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNAUTHDATE {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNAUTHDATE", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNCOSDATE {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNCOSDATE", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNDESTINATION {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNDESTINATION", resourceCulture);
            }
        }
        
        /// <summary>
        /// RELOCATION_COLUMNFLOWCOST has no plain counterpart in this list, unlike most
        /// RELOCATION_COLUMN keys.
        /// </summary>
        internal static string RELOCATION_COLUMNFLOWCOST {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNFLOWCOST", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNMEMBER {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNMEMBER", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNMOVENUMBER {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNMOVENUMBER", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNORIGIN {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNORIGIN", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNREFNUMBER {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNREFNUMBER", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COLUMNSTATUS {
            get {
                return ResourceManager.GetString("RELOCATION_COLUMNSTATUS", resourceCulture);
            }
        }
        
        internal static string RELOCATION_COSDATE {
            get {
                return ResourceManager.GetString("RELOCATION_COSDATE", resourceCulture);
            }
        }
        
        internal static string RELOCATION_DESTINATION {
            get {
                return ResourceManager.GetString("RELOCATION_DESTINATION", resourceCulture);
            }
        }
        
        internal static string RELOCATION_FROM {
            get {
                return ResourceManager.GetString("RELOCATION_FROM", resourceCulture);
            }
        }
        
        internal static string RELOCATION_MEMBER {
            get {
                return ResourceManager.GetString("RELOCATION_MEMBER", resourceCulture);
            }
        }
        
        internal static string RELOCATION_MOVENUMBER {
            get {
                return ResourceManager.GetString("RELOCATION_MOVENUMBER", resourceCulture);
            }
        }
        
        internal static string RELOCATION_OPENST {
            get {
                return ResourceManager.GetString("RELOCATION_OPENST", resourceCulture);
            }
        }
        
        internal static string RELOCATION_ORIGIN {
            get {
                return ResourceManager.GetString("RELOCATION_ORIGIN", resourceCulture);
            }
        }
        
        internal static string RELOCATION_PENDINGST {
            get {
                return ResourceManager.GetString("RELOCATION_PENDINGST", resourceCulture);
            }
        }
        
        internal static string RELOCATION_RECONCILEDST {
            get {
                return ResourceManager.GetString("RELOCATION_RECONCILEDST", resourceCulture);
            }
        }
        
        internal static string RELOCATION_REFNUMBER {
            get {
                return ResourceManager.GetString("RELOCATION_REFNUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        /// RELOCATION_SEARCHBTN and RELOCATION_SEARCHING are two separate entries. The getter holds
        /// no searching state; it returns only text.
        /// </summary>
        internal static string RELOCATION_SEARCHBTN {
            get {
                return ResourceManager.GetString("RELOCATION_SEARCHBTN", resourceCulture);
            }
        }
        
        internal static string RELOCATION_SEARCHING {
            get {
                return ResourceManager.GetString("RELOCATION_SEARCHING", resourceCulture);
            }
        }
        
        internal static string RELOCATION_TO {
            get {
                return ResourceManager.GetString("RELOCATION_TO", resourceCulture);
            }
        }
        
        /// <summary>
        /// REMAINING_TERM_ORIGIN and RENT_IN_ADVANCED come before the RENTAL_ keys under the
        /// listing order; RENT_IN_ADVANCED precedes RENTAL_CAR_CARRIER because the underscore sorts
        /// ahead of A.
        /// </summary>
        internal static string REMAINING_TERM_ORIGIN {
            get {
                return ResourceManager.GetString("REMAINING_TERM_ORIGIN", resourceCulture);
            }
        }
        
        internal static string RENT_IN_ADVANCED {
            get {
                return ResourceManager.GetString("RENT_IN_ADVANCED", resourceCulture);
            }
        }
        
        /// <summary>
        /// RENTAL_CAR_CARRIER and RENTAL_CAR_DEST are separate keys, and no lookup builds one from
        /// the other.
        /// </summary>
        internal static string RENTAL_CAR_CARRIER {
            get {
                return ResourceManager.GetString("RENTAL_CAR_CARRIER", resourceCulture);
            }
        }
        
        internal static string RENTAL_CAR_DEST {
            get {
                return ResourceManager.GetString("RENTAL_CAR_DEST", resourceCulture);
            }
        }
        
        internal static string RENTAL_ENDDATE_LABEL {
            get {
                return ResourceManager.GetString("RENTAL_ENDDATE_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three RENTAL_EXPENSE_SUMMARY_ keys (DESTINATION_LEASE, HGE_REPORT, ORIGIN_LEASE) are
        /// listed before RENTAL_EXPENSES_ORIGIN_ADDRESS_TITLE because the underscore after EXPENSE
        /// sorts ahead of the S in EXPENSES.
        /// </summary>
        internal static string RENTAL_EXPENSE_SUMMARY_DESTINATION_LEASE {
            get {
                return ResourceManager.GetString("RENTAL_EXPENSE_SUMMARY_DESTINATION_LEASE", resourceCulture);
            }
        }
        
        internal static string RENTAL_EXPENSE_SUMMARY_HGE_REPORT {
            get {
                return ResourceManager.GetString("RENTAL_EXPENSE_SUMMARY_HGE_REPORT", resourceCulture);
            }
        }
        
        internal static string RENTAL_EXPENSE_SUMMARY_ORIGIN_LEASE {
            get {
                return ResourceManager.GetString("RENTAL_EXPENSE_SUMMARY_ORIGIN_LEASE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the final entry in the listing. Its key has the plural EXPENSES, unlike the
        /// RENTAL_EXPENSE_SUMMARY_ keys, and the literal must keep that S.
        /// </summary>
        internal static string RENTAL_EXPENSES_ORIGIN_ADDRESS_TITLE {
            get {
                return ResourceManager.GetString("RENTAL_EXPENSES_ORIGIN_ADDRESS_TITLE", resourceCulture);
            }
        }
    }
}

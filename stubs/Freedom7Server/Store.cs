// Stand-in for the Freedom7 server: the in-memory store. It is filled from seed.json (accounts,
// moves, security questions, dictionaries, settings: only what the user cannot create through the
// app) and keeps everything the routes create: sessions, registrations, reset codes, reCAPTCHA
// tokens, the stand-in mailbox, and per-move collections for the later areas (tasks, trips,
// documents, planning sessions, notifications ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Newtonsoft.Json;
using Lang = Galvifen.Freedom7.Mobile.Services.DTO.Language.Language;

namespace Freedom7Server
{
    public class UserAccount
    {
        /// <summary>
        /// E-mail, security question and answer, language and the other profile fields, as GET
        /// /transferee/profile sends them.
        /// </summary>
        public UserProfileInfo Profile;
        public int? CurrentMoveId;
        string _passwordHash;
        string _passwordSalt;

        public string Email => Profile.Email;

        public void SetPassword(string password)
        {
            _passwordSalt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            _passwordHash = Hash(password, _passwordSalt);
        }

        public bool CheckPassword(string password) =>
            password != null && _passwordHash != null && CryptographicOperations.FixedTimeEquals(
                Convert.FromBase64String(Hash(password, _passwordSalt)), Convert.FromBase64String(_passwordHash));

        static string Hash(string password, string salt) =>
            Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(salt), 10000, HashAlgorithmName.SHA256, 32));
    }

    /// <summary>
    /// A move of the relocation office; Owner is the e-mail of the account it is registered to, or
    /// null while it waits to be registered.
    /// </summary>
    public class MoveRecord
    {
        public string Owner;
        public bool ConsentSubmitted;
        public MoveChooserItem Move;
        /// <summary>
        /// The move's profile as the relocation office holds it; trip travellers and the family
        /// details of planning sessions are read from it.
        /// </summary>
        public MoveProfile Profile;
        /// <summary>
        /// The funding of the move's policy; what is spent is computed from the store.
        /// </summary>
        public BudgetEnvelopes Budget;
        /// <summary>
        /// A sensitive file: the app shows Seed.SensitiveFileMessage before booking a session.
        /// </summary>
        public bool SensitiveFile;
        /// <summary>
        /// The office's system tasks and notifications of the move; moved into the store's
        /// per-move lists on load.
        /// </summary>
        public List<TaskModel> Tasks;
        public List<Notification> Notifications;
        /// <summary>
        /// The office's finance figures of the move (estimates, payments, ...).
        /// </summary>
        public MoveFinance Finance;
    }

    public class Session
    {
        public string Email;
        public string AccessToken;
        public DateTimeOffset AccessExpires;
        public string RefreshToken;
        public DateTimeOffset RefreshExpires;
        public bool Revoked;
    }

    /// <summary>
    /// A registration in progress, keyed by the code e-mailed to the address; MoveId is set once a
    /// move is registered with the code.
    /// </summary>
    public class Registration
    {
        public string Code;
        public string Email;
        public Lang? Language;
        public DateTimeOffset Expires;
        public int? MoveId;
        public bool Completed;
    }

    public class PasswordReset
    {
        public string Code;
        public string Email;
        public DateTimeOffset Expires;
        public bool Used;
        /// <summary>
        /// Given when the code is checked (0 until then); step 3 is asked for it.
        /// </summary>
        public int Id;
    }

    public class Mail
    {
        public string To;
        public string Subject;
        public string Code;
        public DateTimeOffset Sent;
    }

    /// <summary>
    /// An entry of a seeded list (dictionary item, security question) with its English and French
    /// titles.
    /// </summary>
    public class SeedItem
    {
        public string Id;
        public string Title;
        public string TitleFr;

        public string TitleIn(bool french) => french && !string.IsNullOrEmpty(TitleFr) ? TitleFr : Title;
    }

    public class Seed
    {
        public class SeedAccount
        {
            public string Password;
            public int? CurrentMoveId;
            public UserProfileInfo Profile;
        }

        public int TokenLifetimeSeconds = 1800;
        public int RefreshTokenLifetimeHours = 336;
        public int CodeLifetimeHours = 24;
        public string MobileAppVersion;
        public List<SeedAccount> Accounts = new List<SeedAccount>();
        public List<MoveRecord> Moves = new List<MoveRecord>();
        public List<SeedItem> SecurityQuestions = new List<SeedItem>();
        public Dictionary<string, List<SeedItem>> Dictionaries = new Dictionary<string, List<SeedItem>>();

        // Content and policy of the office (Dashboard, Tasks, Trips, Documents, PlanningSessions).
        public string InternalNotification = "";
        public string ExternalNotification = "";
        public string SensitiveFileMessage = "";
        public List<DashboardItem> DashboardItems = new List<DashboardItem>();
        public List<CheckListSeedGroup> CheckList = new List<CheckListSeedGroup>();
        public TripPolicy Trips = new TripPolicy();
        public Dictionary<string, List<ScreenTextModel>> ScreenTexts = new Dictionary<string, List<ScreenTextModel>>();
        public DocumentLimits Documents = new DocumentLimits();
        public SessionOffice PlanningSessions = new SessionOffice();

        // Communications, Suppliers, Places, KnowledgeCentre, Questionnaire, UserProfiles.
        public CommunicationsOffice Communications = new CommunicationsOffice();
        public SupplierOffice Suppliers = new SupplierOffice();
        public PlacesOffice Places = new PlacesOffice();
        public KnowledgeCentreContent KnowledgeCentre = new KnowledgeCentreContent();
        public PraDefinition Pra = new PraDefinition();
        public List<BankInfo> Banks = new List<BankInfo>();
        // Claims, Advances, Budget, Expenses, Receipts.
        public FinancePolicy Finance = new FinancePolicy();
    }

    public class Store
    {
        const string CodeAlphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>
        /// Lifetime of the access tokens issued from now on; tests may shorten it.
        /// </summary>
        public TimeSpan TokenLifetime;
        public TimeSpan RefreshTokenLifetime;
        public TimeSpan CodeLifetime;
        public string MobileAppVersion;

        public readonly List<UserAccount> Accounts = new List<UserAccount>();
        public readonly List<MoveRecord> Moves;
        public readonly List<SeedItem> SecurityQuestions;
        public readonly Dictionary<string, List<SeedItem>> Dictionaries;
        /// <summary>
        /// The seeded content and policy (read only).
        /// </summary>
        public readonly Seed Content;
        public readonly List<Registration> Registrations = new List<Registration>();
        public readonly List<PasswordReset> Resets = new List<PasswordReset>();
        public readonly List<Mail> Mailbox = new List<Mail>();
        readonly List<Session> _sessions = new List<Session>();
        readonly Dictionary<string, DateTimeOffset> _recaptchaTokens = new Dictionary<string, DateTimeOffset>();
        readonly Dictionary<(Type, int), object> _perMove = new Dictionary<(Type, int), object>();
        int _lastId = 100000;

        Store(Seed seed)
        {
            TokenLifetime = TimeSpan.FromSeconds(seed.TokenLifetimeSeconds);
            RefreshTokenLifetime = TimeSpan.FromHours(seed.RefreshTokenLifetimeHours);
            CodeLifetime = TimeSpan.FromHours(seed.CodeLifetimeHours);
            MobileAppVersion = seed.MobileAppVersion;
            Moves = seed.Moves;
            SecurityQuestions = seed.SecurityQuestions;
            Dictionaries = new Dictionary<string, List<SeedItem>>(seed.Dictionaries, StringComparer.OrdinalIgnoreCase);
            Content = seed;
            seed.ScreenTexts = new Dictionary<string, List<ScreenTextModel>>(seed.ScreenTexts, StringComparer.OrdinalIgnoreCase);
            foreach (var m in Moves)
            {
                ForMove<TaskModel>(m.Move.MoveId).AddRange(m.Tasks ?? new List<TaskModel>());
                ForMove<Notification>(m.Move.MoveId).AddRange(m.Notifications ?? new List<Notification>());
                m.Tasks = null;
                m.Notifications = null;
            }
            foreach (var a in seed.Accounts)
            {
                var account = new UserAccount { Profile = a.Profile, CurrentMoveId = a.CurrentMoveId };
                account.SetPassword(a.Password);
                Accounts.Add(account);
            }
        }

        public static Store Load(string seedFile) => new Store(JsonConvert.DeserializeObject<Seed>(File.ReadAllText(seedFile)));

        public static string NewToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>
        /// A code a person can type, also safe as a URL path segment.
        /// </summary>
        public static string NewCode() => RandomNumberGenerator.GetString(CodeAlphabet, 8);

        public int NextId()
        {
            lock (this)
                return ++_lastId;
        }

        /// <summary>
        /// The collection of one kind of entity (tasks, trips, claims ...) of one move.
        /// </summary>
        public List<T> ForMove<T>(int moveId)
        {
            lock (this)
            {
                if (!_perMove.TryGetValue((typeof(T), moveId), out var list))
                    _perMove[(typeof(T), moveId)] = list = new List<T>();
                return (List<T>)list;
            }
        }

        public UserAccount FindAccount(string email)
        {
            lock (this)
                return Accounts.FirstOrDefault(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public List<MoveRecord> MovesOf(UserAccount account)
        {
            lock (this)
                return Moves.Where(m => string.Equals(m.Owner, account.Email, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public Session OpenSession(UserAccount account)
        {
            var now = DateTimeOffset.UtcNow;
            var session = new Session
            {
                Email = account.Email,
                AccessToken = NewToken(),
                AccessExpires = now + TokenLifetime,
                RefreshToken = NewToken(),
                RefreshExpires = now + RefreshTokenLifetime
            };
            lock (this)
                _sessions.Add(session);
            return session;
        }

        public UserAccount AccountForAccessToken(string accessToken)
        {
            lock (this)
            {
                var s = _sessions.FirstOrDefault(x => x.AccessToken == accessToken);
                return s == null || s.Revoked || s.AccessExpires <= DateTimeOffset.UtcNow ? null : FindAccount(s.Email);
            }
        }

        /// <summary>
        /// Exchanges a valid refresh token for a new session; the old one is revoked. Null for an
        /// unknown, used, revoked or expired refresh token.
        /// </summary>
        public Session Refresh(string refreshToken)
        {
            lock (this)
            {
                var s = _sessions.FirstOrDefault(x => x.RefreshToken == refreshToken);
                var account = s == null || s.Revoked || s.RefreshExpires <= DateTimeOffset.UtcNow ? null : FindAccount(s.Email);
                if (account == null)
                    return null;
                s.Revoked = true;
                return OpenSession(account);
            }
        }

        /// <summary>
        /// Revokes the session that holds this access or refresh token.
        /// </summary>
        public void Revoke(string token)
        {
            lock (this)
                foreach (var s in _sessions.Where(x => token != null && (x.AccessToken == token || x.RefreshToken == token)))
                    s.Revoked = true;
        }

        /// <summary>
        /// Gives the account a new e-mail address: its sessions and moves follow it.
        /// </summary>
        public void ChangeEmail(UserAccount account, string newEmail)
        {
            lock (this)
            {
                foreach (var s in _sessions.Where(x => string.Equals(x.Email, account.Email, StringComparison.OrdinalIgnoreCase)))
                    s.Email = newEmail;
                foreach (var m in Moves.Where(x => string.Equals(x.Owner, account.Email, StringComparison.OrdinalIgnoreCase)))
                    m.Owner = newEmail;
                account.Profile.Email = newEmail;
            }
        }

        public void RevokeAll(UserAccount account)
        {
            lock (this)
                foreach (var s in _sessions.Where(x => string.Equals(x.Email, account.Email, StringComparison.OrdinalIgnoreCase)))
                    s.Revoked = true;
        }

        public string IssueRecaptcha()
        {
            var token = NewToken();
            lock (this)
                _recaptchaTokens[token] = DateTimeOffset.UtcNow + CodeLifetime;
            return token;
        }

        /// <summary>
        /// True once for a token the reCAPTCHA page issued and that has not expired.
        /// </summary>
        public bool UseRecaptcha(string token)
        {
            lock (this)
                return token != null && _recaptchaTokens.Remove(token, out var expires) && expires > DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// "Sends" an e-mail with a new code: it lands in the stand-in mailbox.
        /// </summary>
        public string SendCode(string to, string subject)
        {
            var mail = new Mail { To = to, Subject = subject, Code = NewCode(), Sent = DateTimeOffset.UtcNow };
            lock (this)
                Mailbox.Add(mail);
            return mail.Code;
        }
    }
}

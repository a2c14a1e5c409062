// Stand-in for the Freedom7 server: the pre-relocation assessment (PRA, PraService). The office's
// questionnaire is seeded (seed.json "pra": pages, groups, questions with their types and
// validation rules); a question may carry "bind", the place in the move ("move.moveNumber") or its
// profile ("profile.familyDetails.dependents") that fills its answer. The app gets the questionnaire
// answered from the move and profile, or the draft it saved; drafts are kept until submitted. A
// submission is checked against the rules of the questions shown, written back to the move profile
// (names, phones, family, dependants, vehicles, addresses ...) and completes the PRA of the move.
// Before submitting, the app asks whether those rules pass (CheckSPdata: true or false).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Freedom7Server
{
    public class PraDefinition
    {
        public List<JObject> Pages = new List<JObject>();
    }

    public static class Questionnaire
    {
        static readonly JsonSerializer Camel = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapGet("/move/{moveId:int}/pra", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                    return Api.Json(store.ForMove<Pra>(moveId).FirstOrDefault() ?? Answered(store, move));
            });
            user.MapPost("/move/{moveId:int}/pra", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, false));
            user.MapPut("/move/{moveId:int}/pra/submit", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, true));
            user.MapPost("/move/{moveId:int}/pra/check", async (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                var pages = Pages(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
                try
                {
                    Check(pages);
                    return Api.Json(true);
                }
                catch (ApiException)
                {
                    return Api.Json(false);
                }
            });
        }

        static bool IsList(QuestionType t) => t == QuestionType.ListOfDependants || t == QuestionType.ListOfVehicles;

        static bool IsAddress(QuestionType t) => t == QuestionType.Address || t == QuestionType.AddressOptional;

        /// <summary>
        /// The questionnaire with the answers its binds give from the move and its profile; every
        /// question has an answer list.
        /// </summary>
        static Pra Answered(Store store, MoveRecord move)
        {
            var context = JObject.FromObject(new { move = move.Move, profile = MoveProfiles.Complete(move) }, Camel);
            var pages = new JArray(store.Content.Pra.Pages.Select(p => p.DeepClone()));
            foreach (var q in pages.SelectMany(p => p["questions"] ?? new JArray()).OfType<JObject>())
            {
                var type = (QuestionType)(int)q["type"];
                var bound = q.Value<string>("bind") is string bind ? context.SelectToken(bind) : null;
                q.Remove("bind");
                if (q["answer"] != null)
                    continue;
                if (type == QuestionType.ListOfDependants)
                    q["answer"] = new JArray((bound as JArray ?? new JArray()).Select(d => JObject.FromObject(new DependentAnswer
                    {
                        FirstName = (string)d["person"]?["firstName"],
                        MiddleName = (string)d["person"]?["middleName"],
                        LastName = (string)d["person"]?["lastName"],
                        TIN = (string)d["person"]?["tin"],
                        DateOfBirth = d["person"]?["dateOfBirth"]?.ToObject<DateTimeOffset?>(),
                        Gender = (string)d["person"]?["gender"],
                        RelationshipToMember = (string)d["relationshipToMemberId"],
                        IsRelocating = (bool?)d["person"]?["isRelocating"]
                    }, Camel)));
                else if (type == QuestionType.ListOfVehicles)
                    q["answer"] = new JArray((bound as JArray ?? new JArray()).Select(v => JObject.FromObject(new VehicleAnswer
                    {
                        Intention = (string)v["vehicleIntentionId"],
                        IsRegistered = (bool?)v["isRegistered"] ?? false,
                        ProvinceId = (string)v["provinceOfRegistrationId"],
                        Province = (string)v["provinceOfRegistrationOther"],
                        Model = (string)v["makeModel"],
                        PlateNumber = (string)v["plateNumber"],
                        TypeId = (string)v["vehicleTypeId"],
                        VIN = (string)v["vin"]
                    }, Camel)));
                else if (IsAddress(type))
                    q["answer"] = bound is JObject address ? new JArray(address) : new JArray();
                else
                    q["answer"] = new JArray(new JObject { ["answer"] = bound == null || bound.Type == JTokenType.Null ? null : Text(bound) });
            }
            return new Pra { MoveId = move.Move.MoveId, MoveType = move.Move.MoveType, Submited = false, Value = new JObject { ["pages"] = pages }.ToString(Formatting.None) };
        }

        static string Text(JToken value) => value.Type == JTokenType.Date
            ? JsonConvert.SerializeObject(value).Trim('"')
            : Convert.ToString(((JValue)value).Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Keeps a draft (POST) or takes the submission (PUT, checked and written to the profile);
        /// nothing changes once the PRA is submitted.
        /// </summary>
        static async Task<IResult> Save(int moveId, HttpContext ctx, Store store, bool submit)
        {
            var m = await Api.Read<Pra>(ctx);
            var move = Moves.Owned(ctx, store, moveId);
            var pages = Pages(m.Value);
            lock (store)
            {
                var saved = store.ForMove<Pra>(moveId);
                if (saved.FirstOrDefault()?.Submited == true || move.Move.IsPRACompleted)
                    Api.Fail(400, "The pre-relocation assessment has already been submitted.");
                if (submit)
                {
                    Check(pages);
                    Apply(store, move, pages);
                    move.Move.IsPRACompleted = true;
                    Dashboard.Notify(store, moveId, "Pre-relocation assessment received",
                        "Thank you: your relocation advisor has received your pre-relocation assessment.");
                }
                saved.Clear();
                saved.Add(new Pra { MoveId = moveId, MoveType = move.Move.MoveType, Submited = submit, Value = m.Value });
            }
            return Results.Ok();
        }

        /// <summary>
        /// The questionnaire's pages from their JSON, dates kept as sent; else 400.
        /// </summary>
        static PraPages Pages(string json)
        {
            PraPages pages = null;
            try
            {
                pages = JsonConvert.DeserializeObject<PraPages>(json ?? "", new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            }
            catch (JsonException)
            {
            }
            if (pages?.Pages == null)
                Api.Fail(400, "The questionnaire is missing or not valid.");
            return pages;
        }

        static IEnumerable<(PraPage Page, PraQuestion Question)> Shown(PraPages pages) =>
            pages.Pages.SelectMany(p => (p.Questions ?? new List<PraQuestion>()).Where(q => !q.Hide).Select(q => (p, q)));

        static string Scalar(PraQuestion q) =>
            q.Answers?.FirstOrDefault() is JObject a ? (a.GetValue("answer", StringComparison.OrdinalIgnoreCase) as JValue)?.ToString(CultureInfo.InvariantCulture) : null;

        static List<T> Items<T>(PraQuestion q) => (q.Answers ?? new List<object>()).OfType<JObject>().Select(j => j.ToObject<T>()).ToList();

        /// <summary>
        /// The validation rules of every question shown: required (a list needs one item, an
        /// address its street, city and country), nonnegative, maxlength, nonfuture, percentage,
        /// maxvalue and minvalue.
        /// </summary>
        static void Check(PraPages pages)
        {
            foreach (var (page, q) in Shown(pages))
            {
                var text = Scalar(q);
                decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number);
                var hasNumber = decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out _);
                foreach (var rule in q.ValidationRules ?? new List<ValidationRule>())
                {
                    var ok = rule.RuleName switch
                    {
                        RuleName.Required => IsList(q.Type) ? q.Answers?.Count > 0
                            : IsAddress(q.Type) ? Items<AddressInfo>(q).Any(a => !string.IsNullOrWhiteSpace(a.Address) && !string.IsNullOrWhiteSpace(a.City) && !string.IsNullOrEmpty(a.CountryId))
                            : !string.IsNullOrWhiteSpace(text),
                        RuleName.NonNegative => !hasNumber || number >= 0,
                        RuleName.MaxLength => text == null || text.Length <= rule.Value,
                        RuleName.NonFuture => !DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d) || d.UtcDateTime.Date <= DateTime.UtcNow.Date.AddDays(1),
                        RuleName.Percentage => !hasNumber || number >= 0 && number <= 100,
                        RuleName.MaxValue => !hasNumber || number <= rule.Value,
                        RuleName.MinValue => !hasNumber || number >= rule.Value,
                        _ => true
                    };
                    if (!ok)
                        Api.Fail(400, $"Page '{page.Title}', question '{q.Text}': {rule.Message}");
                }
            }
        }

        /// <summary>
        /// Writes the answers of the shown questions bound to the profile back into it; dependants
        /// and vehicles keep their ids when they match ones the profile had (same name and date of
        /// birth; same plate), and the profile passes the move-profile checks.
        /// </summary>
        static void Apply(Store store, MoveRecord move, PraPages pages)
        {
            var old = MoveProfiles.Complete(move);
            var profile = JObject.FromObject(old, Camel);
            var binds = store.Content.Pra.Pages.SelectMany(p => p["questions"] ?? new JArray()).OfType<JObject>()
                .Where(q => q.Value<string>("bind")?.StartsWith("profile.") == true)
                .ToDictionary(q => (int)q["questionId"], q => q.Value<string>("bind").Substring("profile.".Length));
            foreach (var (_, q) in Shown(pages))
            {
                if (!binds.TryGetValue(q.QuestionId, out var path) || q.IsReadOnly)
                    continue;
                JToken value;
                if (q.Type == QuestionType.ListOfDependants)
                    value = new JArray(Items<DependentAnswer>(q).Select(d => JObject.FromObject(new Dependent
                    {
                        DependentId = old.FamilyDetails.Dependents.FirstOrDefault(o => o.Person?.FirstName == d.FirstName && o.Person?.LastName == d.LastName
                            && o.Person?.DateOfBirth?.Date == d.DateOfBirth?.Date)?.DependentId ?? store.NextId(),
                        RelationshipToMemberId = d.RelationshipToMember,
                        Person = new PersonData { FirstName = d.FirstName, MiddleName = d.MiddleName, LastName = d.LastName, TIN = d.TIN, DateOfBirth = d.DateOfBirth, Gender = d.Gender, IsRelocating = d.IsRelocating ?? false }
                    }, Camel)));
                else if (q.Type == QuestionType.ListOfVehicles)
                    value = new JArray(Items<VehicleAnswer>(q).Select(v => JObject.FromObject(new VehicleInfo
                    {
                        VehicleId = old.Miscellaneous.Vehicles.FirstOrDefault(o => !string.IsNullOrEmpty(v.PlateNumber) && o.PlateNumber == v.PlateNumber)?.VehicleId ?? store.NextId(),
                        VehicleIntentionId = v.Intention,
                        IsRegistered = v.IsRegistered,
                        ProvinceOfRegistrationId = v.ProvinceId,
                        ProvinceOfRegistrationOther = v.Province,
                        MakeModel = v.Model,
                        PlateNumber = v.PlateNumber,
                        VehicleTypeId = v.TypeId,
                        VIN = v.VIN
                    }, Camel)));
                else if (IsAddress(q.Type))
                    value = Items<AddressInfo>(q).Select(a => JObject.FromObject(a, Camel)).FirstOrDefault() ?? (JToken)JValue.CreateNull();
                else
                    value = Typed(q.Type, Scalar(q));
                var parts = path.Split('.');
                var target = profile;
                foreach (var part in parts.Take(parts.Length - 1))
                    target = target[part] as JObject ?? (JObject)(target[part] = new JObject());
                target[parts[^1]] = value;
            }
            var updated = profile.ToObject<MoveProfile>(Camel);
            var rules = new ProfileRules(store);
            rules.BasicInfo(updated.BasicInfo);
            rules.Family(updated.FamilyDetails);
            rules.MoveDetails(updated.MoveDetails);
            rules.Miscellaneous(updated.Miscellaneous);
            move.Profile = updated;
        }

        static JToken Typed(QuestionType type, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return JValue.CreateNull();
            var c = CultureInfo.InvariantCulture;
            return type switch
            {
                QuestionType.Date when DateTimeOffset.TryParse(text, c, DateTimeStyles.AssumeUniversal, out var d) => new JValue(d),
                QuestionType.Number when int.TryParse(text, NumberStyles.Integer, c, out var i) => new JValue(i),
                QuestionType.Decimal or QuestionType.Currency when decimal.TryParse(text, NumberStyles.Number, c, out var m) => new JValue(m),
                QuestionType.YesNoBool or QuestionType.CheckBox when bool.TryParse(text, out var b) => new JValue(b),
                QuestionType.Date or QuestionType.Number or QuestionType.Decimal or QuestionType.Currency => throw new ApiException(400, $"The answer '{text}' is not valid for its question."),
                _ => new JValue(text)
            };
        }
    }
}

// Stand-in for the Freedom7 server: routes that stand in for outside services. GET /recaptcha is the
// reCAPTCHA page the app shows in its WebView (UrlConstants.RecaptchaUrl): it issues a one-use token,
// shows it, and hands it to the app's RecaptchaService.Send. GET /_mailbox/{email} is this stand-in's
// own route: the last e-mail "sent" to that address, with its confirmation code. POST
// /_travelagent/{moveId}/trips/{tripId}/book is the travel agency booking a submitted trip.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Freedom7Server
{
    public static class StandIn
    {
        public static void Map(WebApplication app)
        {
            app.MapGet("/recaptcha", (string language, Store store) =>
            {
                var token = store.IssueRecaptcha();
                var french = language?.StartsWith("FR", StringComparison.OrdinalIgnoreCase) == true;
                var text = french ? "Vérification reCAPTCHA (substitut) : jeton à usage unique" : "reCAPTCHA check (stand-in): one-use token";
                return Results.Content(
                    $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>reCAPTCHA</title></head><body>" +
                    $"<p>{text}</p><code id=\"recaptcha-token\">{token}</code>" +
                    $"<script>if (window.RecaptchaService) RecaptchaService.Send('{token}');</script></body></html>",
                    "text/html; charset=utf-8");
            });
            app.MapGet("/_mailbox/{email}", (string email, Store store) =>
            {
                Mail mail;
                lock (store)
                    mail = store.Mailbox.LastOrDefault(m => string.Equals(m.To, email, StringComparison.OrdinalIgnoreCase));
                return mail == null ? Api.Error(404, $"No e-mail has been sent to {email}.") : Api.Json(mail);
            });
            app.MapPost("/_travelagent/{moveId:int}/trips/{tripId}/book", (int moveId, string tripId, Store store) => Trips.Book(store, moveId, tripId));
        }
    }
}

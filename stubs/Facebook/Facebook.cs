// Stand-in for the Facebook SDK: the types that src/Facebook lacks, and FB, which signs in the person
// named by FB_ID, FB_NAME and FB_EMAIL (no FB_ID: the login is cancelled, as when the dialog is closed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity {
    public interface IFacebook {
    }

    public interface IFacebookCallbackHandler {
    }

    public interface IAppInviteResult : IResult {
    }

    public class AccessToken {
    }

    class Result : ILoginResult, IGraphResult {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public IList<object> ResultList { get; set; }
        public Texture2D Texture { get; set; }
    }

    public static class FB {
        public static bool IsLoggedIn, IsInitialized;
        /// <summary>
        /// Always empty here; the SDK returns the app id from its settings.
        /// </summary>
        public static string AppId { get { return string.Empty; } }

        static string Person (string field) {
            return Environment.GetEnvironmentVariable("FB_" + field.ToUpperInvariant());
        }

        public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
            IsInitialized = true;
            // Calls back at once and never uses onHideUnity; the SDK finishes setting up
            // asynchronously.
            onInitComplete();
        }

        public static void LogInWithReadPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            // Permissions are ignored and no dialog is shown; the result depends only on FB_ID.
            IsLoggedIn = !string.IsNullOrEmpty(Person("id"));
            Result result = new Result { Cancelled = !IsLoggedIn };
            if (IsLoggedIn) {
                result.AccessToken = new AccessToken();
                result.RawResult = JsonSerializer.Serialize(new Dictionary<string, string> { { "user_id", Person("id") } });
            }
            callback(result);
        }

        // "/me?fields=a,b": the person's id and the fields asked for.
        public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) {
            // No Graph API request is made: the method and path are ignored, and the answer comes
            // from the FB_ variables.
            if (!IsLoggedIn) {
                callback(new Result { Error = "Nobody is signed in" });
                return;
            }
            Dictionary<string, object> me = new Dictionary<string, object> { { "id", Person("id") } };
            foreach (string field in query.Split("fields=").Skip(1).SelectMany(f => f.Split(','))) {
                me[field] = Person(field) ?? string.Empty;
            }
            callback(new Result { RawResult = JsonSerializer.Serialize(me), ResultDictionary = me });
        }
    }
}

namespace Facebook.MiniJSON {
    public static class Json {
        // Objects as Dictionary<string, object>, arrays as List<object>; null where the text is no JSON.
        public static object Deserialize (string json) {
            try {
                using (JsonDocument document = JsonDocument.Parse(json)) {
                    return Value(document.RootElement);
                }
            } catch (JsonException) {
                return null;
            }
        }

        static object Value (JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

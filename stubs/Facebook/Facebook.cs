// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a sign-in service that is never reached.
// It initializes and is never logged in; a login or app request answers cancelled, an API call an error.
// Only a test's own call (FB.TestLogin, FB.TestApiAnswer) gives it a signed-in user, whose app requests go out, or an answer.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void InitDelegate();
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    class Result : ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        static string apiAnswer;
        static AccessToken testUser;
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete) => onInitComplete?.Invoke();

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Console.WriteLine("[Facebook] login");
            AccessToken.CurrentAccessToken = testUser;
            callback?.Invoke(IsLoggedIn ? new Result { RawResult = "{}" } : new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
        }

        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback, Dictionary<string, string> formData)
        {
            Console.WriteLine("[Facebook] API " + query);
            callback?.Invoke(apiAnswer != null ? new Result { RawResult = apiAnswer } : new Result { Error = "not logged in", RawResult = "{\"error\":{\"message\":\"not logged in\"}}" });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Console.WriteLine("[Facebook] app request");
            callback?.Invoke(IsLoggedIn ? new Result { RequestID = "request1", To = to, RawResult = "{}" } : new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
        }

        // Stand-in only: a test signs in a user (null: nobody), who signs in again at later logins, after a logout too.
        public static void TestLogin(string userId, string token) =>
            AccessToken.CurrentAccessToken = testUser = userId == null ? null : new AccessToken { UserId = userId, TokenString = token };

        // Stand-in only: a test gives the raw JSON that FB.API answers from now on (null: back to the error).
        public static void TestApiAnswer(string rawJson) => apiAnswer = rawJson;
    }
}

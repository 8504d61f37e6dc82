// Stand-in for the Facebook SDK (Facebook.Unity): one local user whose profile the host sets; no service is called.
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static Dictionary<string, object> profile = new Dictionary<string, object>();

        public static bool IsInitialized { get; private set; }

        private class Result : ILoginResult, IGraphResult
        {
            public string RawResult { get; set; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Every requested permission counts as granted here, while the real SDK shows a login
            // dialog and reports what the user grants.
            callback?.Invoke(new Result { RawResult = MiniJSON.Json.Serialize(new { granted_permissions = string.Join(",", permissions) }) });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            int i = query.IndexOf("fields=");
            IEnumerable<string> fields = i < 0 ? profile.Keys : query.Substring(i + 7).Split('&')[0].Split(',').Distinct();
            var data = fields.Where(profile.ContainsKey).ToDictionary(f => f, f => profile[f]);
            callback?.Invoke(new Result { RawResult = MiniJSON.Json.Serialize(data) });
        }
    }
}

/*
 * Registers the app's user with a remote service, either from an entered email or from a Facebook
 * profile, and remembers success in PlayerPrefs. Both login paths store the caller's success and
 * fail delegates, then reach the registerUser coroutine, which posts a form and passes the reply
 * to complete or error. Only one registration can be pending at a time, because the delegates live
 * in two shared fields and each outcome clears both before invoking one. The component is a
 * persistent singleton that also starts the Facebook SDK and authenticates the local social user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using MiniJSON;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AppUsers : MonoBehaviour 
{
    public static AppUsers Instance { get; set; }

    /// <summary>
    /// Sent as the registration form's type field, by its enum name.
    /// </summary>
    public APPTYPE AppType = APPTYPE.BOY;

    /// <summary>
    /// Target of the registration POST made by registerUser.
    /// </summary>
    public string ServiceUrl = "https://appusers-service.example/appusers/?method=user.register";

    public enum APPTYPE
    {
        UNSORTED,
        ALL,
        KID,
        GIRL,
        BOY,
        ADULT,
        UTILITY,
        CREATIVE
    }

    public delegate void Delegate();

    /// <summary>
    /// Delegates for the registration in progress; a new login call overwrites them.
    /// </summary>
    private Delegate _success;
    private Delegate _fail;    

    /// <summary>
    /// Saved under NetAuth as 1 or 0; set only after the service answers with status ok.
    /// </summary>
    public static bool IsRegistered
    {
        get { return PlayerPrefs.GetInt("NetAuth", 0) == 1; }
        set { PlayerPrefs.SetInt("NetAuth", (value) ? 1 : 0); }
    }

    /// <summary>
    /// Registration payload last sent: the built JSON for email logins, or the raw Facebook profile
    /// JSON.
    /// </summary>
    public static string UserInfo
    {
        get { return PlayerPrefs.GetString("UserInfo"); }
        set { PlayerPrefs.SetString("UserInfo", value); }
    }

    void Start ()
    {
        // The result is ignored; registration does not depend on it.
        Social.localUser.Authenticate((bool success) => {
            // авторизация в Game Center
        });
    }

    /// <summary>
    /// Maps the device language to a two-letter code; Chinese variants share zh, and Unknown or
    /// unlisted languages fall back to en.
    /// </summary>
    private string toLocale(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Afrikaans: return "af";
            case SystemLanguage.Arabic: return "ar";
            case SystemLanguage.Basque: return "eu";
            case SystemLanguage.Belarusian: return "be";
            case SystemLanguage.Bulgarian: return "bg";
            case SystemLanguage.Catalan: return "ca";
            case SystemLanguage.Chinese: return "zh";
            case SystemLanguage.ChineseSimplified: return "zh";
            case SystemLanguage.ChineseTraditional: return "zh";
            case SystemLanguage.Czech: return "cs";
            case SystemLanguage.Danish: return "da";
            case SystemLanguage.Dutch: return "nl";
            case SystemLanguage.English: return "en";
            case SystemLanguage.Estonian: return "et";
            case SystemLanguage.French: return "fr";
            case SystemLanguage.German: return "de";
            case SystemLanguage.Greek: return "el";
            case SystemLanguage.Hebrew: return "he";
            case SystemLanguage.Hungarian: return "hu";
            case SystemLanguage.Icelandic: return "is";
            case SystemLanguage.Indonesian: return "id";
            case SystemLanguage.Italian: return "it";
            case SystemLanguage.Japanese: return "ja";
            case SystemLanguage.Korean: return "ko";
            case SystemLanguage.Latvian: return "lv";
            case SystemLanguage.Lithuanian: return "lt";
            case SystemLanguage.Norwegian: return "nb";
            case SystemLanguage.Polish: return "pl";
            case SystemLanguage.Portuguese: return "pt";
            case SystemLanguage.Romanian: return "ro";
            case SystemLanguage.Russian: return "ru";
            case SystemLanguage.SerboCroatian: return "sr";
            case SystemLanguage.Slovak: return "sk";
            case SystemLanguage.Slovenian: return "sl";
            case SystemLanguage.Spanish: return "es";
            case SystemLanguage.Swedish: return "sv";
            case SystemLanguage.Thai: return "th";
            case SystemLanguage.Turkish: return "tr";
            case SystemLanguage.Ukrainian: return "uk";
            case SystemLanguage.Unknown: return "en";
            case SystemLanguage.Vietnamese: return "vi";
            default: return "en";
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);

            Instance = this;
        }
        else
        {
            Destroy(this);
        }   

        // Runs for duplicates as well, since Awake carries on after Destroy(this).
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// A registered user gets success at once; with a null success delegate the registration
    /// request is sent again.
    /// </summary>
    public void LoginEmailAndRegisterUser(string email, Delegate success, Delegate fail = null)
    {
        if (IsRegistered && success != null)
        {
            success();
            return;
        }

        _success = success;
        _fail = fail;

        DateTime dTime = DateTime.Now;
        // Local offset from UTC in hours; +5:30 is sent as 5.5.
        TimeSpan dSpan = dTime - dTime.ToUniversalTime();
        float timeZoneHours = (float)dSpan.TotalHours;

        Dictionary<string, object> data = new Dictionary<string, object>();
        // These fields become the info string, which the service receives and UserInfo keeps on
        // success.
        data.Add("locale", toLocale(Application.systemLanguage));
        data.Add("timezone", timeZoneHours);
        data.Add("name", string.Empty);
        data.Add("email", email);        

        StartCoroutine(registerUser(email, Json.Serialize(data)));
    }

    public void LoginFBAndRegisterUser(Delegate success, Delegate fail = null)
    {
        if (IsRegistered && success != null)
        {
            success();
            return;
        }

        _success = success;
        _fail = fail;

        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        // The login result is not inspected; OnFBLoginComplete always goes on to request the
        // profile.
        FB.LogInWithReadPermissions(perms, OnFBLoginComplete);
    }

    private void OnFBLoginComplete(IResult result)
    {
        // The JSON reply with these fields is forwarded whole as the registration info.
        FB.API("/me?fields=id,birthday,devices,education,locale,religion,timezone,gender,name,email", Facebook.Unity.HttpMethod.GET, OnFBGetInfoComplete);
    }

    private void OnFBGetInfoComplete(IResult result)
    {
        Debug.Log("get info: " + result.RawResult);
        Dictionary<string, object> data = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
        if (data == null || !data.ContainsKey("email"))
        {
            // No email, for example when the email permission was refused: registration fails.
            error("Error: no email in the profile");
            return;
        }
        string email = data["email"].ToString();

        // The raw profile text, not the parsed dictionary, is sent as info.
        StartCoroutine(registerUser(email, result.RawResult));
    }

    IEnumerator registerUser(string email, string info)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("type", AppType.ToString());
        // AppType and platform are sent by their enum names.
        form.AddField("platform", Application.platform.ToString());        
        form.AddField("info", info);
        form.AddField("appname", Application.productName );
        form.AddField("appid", Application.bundleIdentifier );

        WWW www = new WWW(ServiceUrl, form);

        yield return www; // обязательно, иначе ничего не работает

        // Transport errors go to the fail path; otherwise the reply body decides success in
        // complete.
        if (!string.IsNullOrEmpty(www.error))
        {
            error("Error: " + www.error);
        }
        else
        {
            complete(www.text);            

            // Set after complete, so a success callback still sees the previous UserInfo.
            UserInfo = info;
        }
    }

    private void complete(string data)
    {
        Debug.Log(data);
        Dictionary<string, object> response = Json.Deserialize(data) as Dictionary<string, object>;

        // A reply that is not a JSON object gives an empty status and takes the fail path.
        string status = response == null ? string.Empty : response["status"].ToString();

        if (status == "ok")
        {
            // Both delegates are cleared before the call, so a callback can start a new
            // registration without it being wiped.
            var temp = _success;
            _success = null;
            _fail = null;

            if (temp != null)
            {                
                temp();
            }

            // Written after the success callback, so code in that callback still reads
            // IsRegistered as false.
            IsRegistered = true;
        }
        else
        {
            var temp = _fail;
            _success = null;
            _fail = null;

            if (temp != null)
            {
                temp();
            }
        }
    }

    /// <summary>
    /// Uses the same clear-then-call order as complete, and logs the message.
    /// </summary>
    private void error(string data)
    {
        var temp = _fail;
        _success = null;
        _fail = null;
        Debug.Log(data);

        if (temp != null)
        {
            temp();
        }
    }
}

/*
 * Tests for AppUsers registration against the local service that SceneTest starts. A test sets the
 * service URL, starts a login by email or Facebook, and steps frames while it waits in real time
 * for the request's result. The printed registration form, the success and failure callbacks, and
 * the static registered state are then checked.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class UserTests : SceneTest
{
    int ok, fail;
    AppUsers u;

    /// <summary>
    /// Builds the expected start of the service's log line for email e, up to where the info JSON
    /// begins.
    /// </summary>
    string Form(string e) => "registered " + e + " {email=" + e + ", type=BOY, platform=" + Application.platform + ", info=";

    void Users(string url)
    {
        u = Object("Users").AddComponent<AppUsers>();
        u.ServiceUrl = url;
        Run(0.1f);
    }

    void Email(string e) => Wait(() => u.LoginEmailAndRegisterUser(e, () => ok++, () => fail++));

    void Wait(Action register)
    {
        int n = Output.Length;
        register();
        // The reply comes from a real socket, so each step also sleeps 20 ms. This waits up to 250
        // rounds, about 5 s, until new output contains "status" or "Error:".
        for (int i = 0; i < 250 && !Regex.IsMatch(Output.Substring(n), "status|Error:"); i++)
        {
            PlayerHost.Step(0.02f);
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void ByEmail()
    {
        Users(ServiceUrl);
        Email("a@x");
        // The info JSON holds the locale, the local UTC offset in hours, an empty name and the
        // email.
        string info = "{\"locale\":\"en\",\"timezone\":" + TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours + ",\"name\":\"\",\"email\":\"a@x\"}";
        Assert.Contains(Form("a@x") + info + ", appname=Game, appid=com.example.game}", Output);
        Assert.Equal(1, ok);
        Assert.True(AppUsers.IsRegistered);
        Assert.Equal(info, AppUsers.UserInfo);
        int n = Output.Length;
        u.LoginEmailAndRegisterUser("b@x", () => ok++);
        // Once registered, a second login calls success at once, with no frame step needed.
        Assert.Equal(2, ok);
        Thread.Sleep(300);
        Run(0.1f);
        // After waiting, the second login still printed nothing, so no second request went out.
        Assert.Equal(n, Output.Length);
    }

    [Fact]
    public void Failures()
    {
        // Nothing listens on port 1, so the request fails and the failure callback runs.
        Users("http://127.0.0.1:1/");
        Email("a@x");
        Assert.Equal((0, 1), (ok, fail));
        u.ServiceUrl = ServiceUrl;
        // An empty email fails even against the working service.
        Email("");
        Assert.Equal((0, 2), (ok, fail));
        Assert.False(AppUsers.IsRegistered);
    }

    [Fact]
    public void ByFacebook()
    {
        FB.profile = new Dictionary<string, object> { { "name", "Bo" }, { "email", "b@y" } };
        Users(ServiceUrl);
        Wait(() => u.LoginFBAndRegisterUser(() => ok++));
        Assert.Contains(Form("b@y") + "{\"name\":\"Bo\",\"email\":\"b@y\"}, appname", Output);
        Assert.Equal(1, ok);
        // Without an email in the profile and with the registered flag cleared, the Facebook login
        // must fail.
        FB.profile.Remove("email");
        AppUsers.IsRegistered = false;
        Wait(() => u.LoginFBAndRegisterUser(() => ok++, () => fail++));
        Assert.Equal((1, 1), (ok, fail));
    }
}

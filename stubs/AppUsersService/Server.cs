// Stand-in for the user-registration service: POST /appusers/?method=user.register keeps the user by e-mail, in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace AppUsersService
{
    public static class Server
    {
        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var users = new Dictionary<string, NameValueCollection>();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        HttpListenerRequest req = ctx.Request;
                        string answer = null;
                        if (req.HttpMethod == "POST" && req.Url.AbsolutePath == "/appusers/" && req.QueryString["method"] == "user.register")
                        {
                            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd());
                            string email = form["email"];
                            answer = "{\"status\":\"error\",\"message\":\"empty e-mail\"}";
                            if (!string.IsNullOrEmpty(email))
                            {
                                users[email] = form;
                                Console.WriteLine("AppUsersService: registered " + email + " {" + string.Join(", ", form.AllKeys.Select(k => k + "=" + form[k])) + "}");
                                answer = "{\"status\":\"ok\"}";
                            }
                        }
                        ctx.Response.StatusCode = answer == null ? 404 : 200;
                        ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "not found"));
                        ctx.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}

// Stand-in for Firebase, a sign-in service and its database: a small HTTP server on 127.0.0.1 that
// answers the REST calls that the plugin makes (sign up, sign in, read and write the account's
// data). It checks passwords and tokens, gives each sign-in its own token, and holds its data while
// it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase
{
    public class FirebaseServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, (string localId, string password)> accounts = new Dictionary<string, (string, string)>();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> data = new Dictionary<string, string>();
        public readonly string Url;

        public FirebaseServer()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string path = context.Request.Url.AbsolutePath;
                (int status, string json) answer;
                try
                {
                    lock (accounts)
                    {
                        answer = path.StartsWith("/v1/accounts:")
                            ? Account(path.Substring("/v1/accounts:".Length), JObject.Parse(body))
                            : Data(context.Request.HttpMethod, path, context.Request.QueryString["auth"], body);
                    }
                }
                catch (JsonReaderException)
                {
                    answer = (400, "{\"error\":\"Invalid data; couldn't parse JSON\"}");
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.json);
                context.Response.StatusCode = answer.status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private (int, string) Account(string action, JObject request)
        {
            string email = (string)request["email"];
            string password = (string)request["password"];
            if (email == null || !email.Contains("@")) return Refuse("INVALID_EMAIL");
            bool known = accounts.TryGetValue(email, out var account);
            if (action == "signUp")
            {
                if (known) return Refuse("EMAIL_EXISTS");
                if (password == null || password.Length < 6) return Refuse("WEAK_PASSWORD");
                account = accounts[email] = (Guid.NewGuid().ToString("N"), password);
            }
            else if (action == "signInWithPassword")
            {
                if (!known) return Refuse("EMAIL_NOT_FOUND");
                if (account.password != password) return Refuse("INVALID_PASSWORD");
            }
            else
            {
                return (404, "{\"error\":{\"message\":\"NOT_FOUND\"}}");
            }
            // Tokens here never expire, and the answer carries no refreshToken or expiresIn.
            // Firebase Authentication's ID tokens last an hour and come with both.
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = account.localId;
            return (200, new JObject { ["localId"] = account.localId, ["idToken"] = token, ["email"] = email }.ToString());
        }

        private static (int, string) Refuse(string message)
        {
            return (400, new JObject { ["error"] = new JObject { ["message"] = message } }.ToString());
        }

        /// <summary>GET and PUT of /users/{localId}.json, for the token of that account only.</summary>
        private (int, string) Data(string method, string path, string token, string body)
        {
            if (!path.StartsWith("/users/") || !path.EndsWith(".json")) return (404, "{\"error\":\"Not found\"}");
            string localId = path.Substring("/users/".Length, path.Length - "/users/".Length - ".json".Length);
            if (token == null || !tokens.TryGetValue(token, out string owner) || owner != localId) return (401, "{\"error\":\"Permission denied\"}");
            if (method == "GET") return (200, data.TryGetValue(localId, out string stored) ? stored : "null");
            if (method != "PUT") return (405, "{\"error\":\"Method not allowed\"}");
            JToken.Parse(body);
            data[localId] = body;
            return (200, body);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

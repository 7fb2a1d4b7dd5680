using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using CalviDor.JallaRenUI;
using CalviDor.RPC;

namespace CalviDor.Firebase
{
    /// <summary>
    /// Signs in to Firebase over its REST interface and loads and saves the account's profile. Each
    /// request blocks until Firebase answers, so its result is applied before the call returns.
    /// </summary>
    public class InitialLogin : MonoBehaviour
    {
        // Settings: where the sign-in service and the database are, and the project's API key.
        public static string authUrl = "https://identitytoolkit.googleapis.com";
        public static string databaseUrl = "https://YOUR_FIREBASE_PROJECT.firebaseio.com";
        public static string apiKey = "YOUR_FIREBASE_API_KEY";
        private static readonly HttpClient client = new HttpClient();

        /// <summary>A refused sign-in asks for the email and password again.</summary>
        public void Login(string email, string password)
        {
            if (!SignIn("signInWithPassword", email, password)) YURmainMenu.FireBase_LoginFailed();
        }

        public void SignUp(string email, string password)
        {
            SignIn("signUp", email, password);
        }

        /// <summary>
        /// Closes the login or sign-up menu and shows the outcome in the account menu: who is signed
        /// in, or Firebase's refusal. A signed-in account's profile is loaded; one that has none yet
        /// gets the default profile written.
        /// </summary>
        private bool SignIn(string action, string email, string password)
        {
            JObject request = new JObject { ["email"] = email, ["password"] = password, ["returnSecureToken"] = true };
            HttpResponseMessage response = client.PostAsync($"{authUrl}/v1/accounts:{action}?key={apiKey}", new StringContent(request.ToString(), Encoding.UTF8, "application/json")).Result;
            JObject answer = JObject.Parse(response.Content.ReadAsStringAsync().Result);
            YURmainMenu.customMenu.Dismiss();
            if (!response.IsSuccessStatusCode)
            {
                YURmainMenu.login_status.text = (string)answer["error"]["message"];
                return false;
            }
            Plugin.loggedInUser = answer.ToObject<FirebaseUser>();
            Plugin.userData = JsonConvert.DeserializeObject<UserData>(client.GetStringAsync(UserDataUrl()).Result);
            if (Plugin.userData == null)
            {
                Plugin.userData = new UserData { userBiometrics = new UserBiometrics() };
                BELRORIALeftViewController.CalculateNewAge();
                SaveUserData();
            }
            YURmainMenu.login_status.text = "Signed in as " + email;
            YURmainMenu.Successful_Login();
            YURpresence.Menu();
            return true;
        }

        /// <summary>Writes the profile to the signed-in account's database entry.</summary>
        public void SaveUserData()
        {
            StringContent profile = new StringContent(JsonConvert.SerializeObject(Plugin.userData), Encoding.UTF8, "application/json");
            client.PutAsync(UserDataUrl(), profile).Result.EnsureSuccessStatusCode();
        }

        private static string UserDataUrl()
        {
            return $"{databaseUrl}/users/{Plugin.loggedInUser.localId}.json?auth={Plugin.loggedInUser.idToken}";
        }
    }
}

/*
 * Builds an account menu on the view's first activation: it clones the game's "QuitButton" for
 * profile, login, new account, anonymous login, sign-out and back buttons, lays them out with
 * anchor fractions and wires each click to a handler. The five account buttons are static, so the
 * static Successful_Login can switch which ones are interactable from Plugin.loggedInUser. Those
 * fields stay null until DidActivate has run once, so Successful_Login needs that call first.
 * Login and sign-up present new custom menus, and LoginUsers starts a Firebase InitialLogin
 * component with an email and password. FireBase_LoginFailed reopens a two-field keyboard whose
 * callback is LoginUsers again, so failed logins loop back into a new attempt.
 */
using System;
using UnityEngine.UI;
using CustomUI.BeatSaber;
using System.Linq;
using UnityEngine;
using VRUI;
using TMPro;
using CalviDor.JallaRenUI.SignUp;




namespace CalviDor.JallaRenUI
{
    public class YURmainMenu : CustomViewController
    {
        public static RectTransform rect;
        /// <summary>
        /// Left anchor shared by the five account buttons; with their width of 0.35 each spans
        /// 0.325 to 0.675 of the parent, so its centre sits at 0.5.
        /// </summary>
        private float leftPosX = 0.325f;
        /// <summary>
        /// Static so other code can write status text; it is created with an empty string.
        /// </summary>
        public static TextMeshProUGUI login_status;
        private Button backButton;
        /// <summary>
        /// The account buttons are static so that static Successful_Login can reach them; they are
        /// null until the first activation builds them.
        /// </summary>
        private static Button BELRORIA_Profile;
        private static Button Login;
        private static Button LoginAnonymously;
        private static Button Create_New_Account;
        private static Button Sign_Out;
        protected override void DidActivate(bool firstActivation, ActivationType type)
        {
            // Buttons are built only on the first activation; later activations call only the base
            // method, so the same buttons and listeners stay in use.
            if (firstActivation)
            {
                base.DidActivate(firstActivation, type);
                // Anchors a rect to fractions of its parent, from (x, y) to (x + w, y + h), with
                // pivot at the top; zero sizeDelta and position make it fill exactly that box. For
                // login_status, 0.05, 0.85, 0.9, 0.15 gives x from 0.05 to 0.95 and y from 0.85 to
                // 1.0.
                Action<RectTransform, float, float, float, float, float> setRectValues = (rt, x, y, w, h, pivotx) =>
                {
                    rt.anchorMin = new Vector2(x, y);
                    rt.anchorMax = new Vector2(x + w, y + h);
                    rt.pivot = new Vector2(pivotx, 1f);
                    rt.sizeDelta = Vector2.zero;
                    rt.anchoredPosition = Vector2.zero;
                };





                login_status = BeatSaberUI.CreateText(rectTransform, String.Empty, Vector2.zero);
                login_status.fontSize = 6f;
                login_status.alignment = TextAlignmentOptions.Center;
                setRectValues(login_status.transform as RectTransform, 0.05f, 0.85f, 0.9f, 0.15f, 0f);

                // Clones the first loaded Button named "QuitButton" under this view; First throws
                // if none is loaded, and worldPositionStays false lets the anchors below take
                // effect in local space.
                BELRORIA_Profile = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rectTransform, false);
                // Replaces the cloned background with a sprite built from the black texture and an
                // empty Rect.
                BELRORIA_Profile.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));

                // Vertical slots, each 0.15 high: profile 0.75, login 0.55, new account 0.4,
                // anonymous 0.25, sign-out 0.05.
                setRectValues(BELRORIA_Profile.transform as RectTransform, leftPosX, 0.75f, 0.35f, 0.15f, 0f);
                BELRORIA_Profile.SetButtonText("View BELRORIA Profile");


                BeatSaberUI.AddHintText(BELRORIA_Profile.transform as RectTransform, "View/ Edit BELRORIA profile");
                BELRORIA_Profile.onClick.AddListener(delegate ()
                {
                    Show_BELRORIA_Profile();
                });

                Login = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rectTransform, false);
                Login.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));

                setRectValues(Login.transform as RectTransform, leftPosX, 0.55f, 0.35f, 0.15f, 0f);
                Login.SetButtonText("Login to BELRORIA Account");



                BeatSaberUI.AddHintText(Login.transform as RectTransform, "Enter BELRORIA email and password to login to BELRORIA");
                Login.onClick.AddListener(delegate ()
                {
                    Login_Sequence();
                });

                Create_New_Account = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rectTransform, false);
                Create_New_Account.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));

                setRectValues(Create_New_Account.transform as RectTransform, leftPosX, 0.4f, 0.35f, 0.15f, 0f);
                Create_New_Account.SetButtonText("Create BELRORIA New Account");

                BeatSaberUI.AddHintText(Create_New_Account.transform as RectTransform, "Create a new BELRORIA account");
                Create_New_Account.onClick.AddListener(delegate ()
                {
                    SignUp_Sequence();
                });

                LoginAnonymously = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rectTransform, false);
                LoginAnonymously.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));

                setRectValues(LoginAnonymously.transform as RectTransform, leftPosX, 0.25f, 0.35f, 0.15f, 0f);
                LoginAnonymously.SetButtonText("Anonymous Login (Coming soon)");
                

                BeatSaberUI.AddHintText(LoginAnonymously.transform as RectTransform, "Sign in to BELRORIA anonymously (Not available)");
                LoginAnonymously.onClick.AddListener(delegate ()
                {
                    AnonymousLogin_Sequence();
                });


                Sign_Out = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rectTransform, false);
                Sign_Out.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));

                setRectValues(Sign_Out.transform as RectTransform, leftPosX, 0.05f, 0.35f, 0.15f, 0f);
                Sign_Out.SetButtonText("Sign Out");


                BeatSaberUI.AddHintText(Sign_Out.transform as RectTransform, "Sign out of BELRORIA Account");
                Sign_Out.onClick.AddListener(delegate ()
                {
                    SignOut_Sequence();
                });
                // Runs only after all five buttons exist, so its static references are set; it
                // gives the buttons their starting state for the current user.
                Successful_Login();
                // The back button keeps the cloned background and sits in the bottom-left corner,
                // from x 0.03 to 0.28.
                backButton = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rectTransform, false);
                setRectValues(backButton.transform as RectTransform, 0.03f, 0.011f, 0.25f, 0.1f, 0f);
                backButton.SetButtonText("Back");
                backButton.interactable = true;
                backButton.onClick.AddListener(delegate ()
                {
                    backButtonPressed?.Invoke();
                });
                // Subscribes an empty handler, so after first activation the event always has at
                // least one subscriber.
                backButtonPressed += delegate
                {
                };

            }
            else
            {
                base.DidActivate(firstActivation, type);
            }
        }

        /// <summary>
        /// An active user gets only the profile and sign-out buttons; otherwise only login and new
        /// account are enabled. The last line turns anonymous login off in both branches.
        /// </summary>
        public static void Successful_Login()
        {
            if (Plugin.loggedInUser.isActive())
            {
                BELRORIA_Profile.interactable = true;
                Sign_Out.interactable = true;
                Create_New_Account.interactable = false;
                Login.interactable = false;
                LoginAnonymously.interactable = false;
            }
            else
            {
                Login.interactable = true;
                LoginAnonymously.interactable = false;
                Create_New_Account.interactable = true;
                BELRORIA_Profile.interactable = false;
                Sign_Out.interactable = false;
            }
            LoginAnonymously.interactable = false;
        }

        protected override void DidDeactivate(DeactivationType type)
        {
            base.DidDeactivate(type);
        }
        public static bool delSafetyOn = true;
        private void AnonymousLogin_Sequence()
        {

        }
        /// <summary>
        /// Sets the buttons as Successful_Login does when nobody is signed in; anonymous login
        /// stays off.
        /// </summary>
        private void SignOut_Sequence()
        {
            Plugin.loggedInUser.SignOut();
            BELRORIA_Profile.interactable = false;
            Login.interactable = true;
            LoginAnonymously.interactable = false;
            Create_New_Account.interactable = true;
            Sign_Out.interactable = false;
        }
        /// <summary>
        /// Each call makes a new menu and overwrites the static customMenu, so a later
        /// Show_BELRORIA_Profile sees it as non-null and clears the profile controllers before
        /// rebuilding.
        /// </summary>
        private void Login_Sequence()
        {
            customMenu = BeatSaberUI.CreateCustomMenu<CustomMenu>("Login to BELRORIA Account");
            BELRORIALoginViewController loginViewController = BeatSaberUI.CreateViewController<BELRORIALoginViewController>();
            customMenu.SetMainViewController(loginViewController, false);
            customMenu.Present();
        }
        /// <summary>
        /// Reads credentials[0] as the email and credentials[1] as the password, so fewer than two
        /// entries throws. Each call creates a new GameObject and replaces the component held in
        /// Plugin.fireBase.
        /// </summary>
        public static void LoginUsers(string[] credentials)
        {
            Plugin.fireBase = new GameObject("InitialLogin").AddComponent<Firebase.InitialLogin>();
            Plugin.fireBase.Login(credentials[0],credentials[1]);
        }
        public static void FireBase_LoginFailed()
        {
            // Two keyboard prompts, email then password, using TextMeshPro size tags to shrink the
            // second line.
            string[] placeholders = { "<size=85%>LOGIN FAILED!!<size=75%> \n Enter BELRORIA Email Again",
                "<size=85%>LOGIN FAILED!!<size=75%> \n Enter BELRORIA Password Again"
            };
            // LoginUsers is the completion callback, so the re-entered values go straight into a
            // new login attempt.
            JallaRenUserUI.MultiEntryKeyboard(placeholders, null, null, null, null,LoginUsers, 6f);
        }
        /// <summary>
        /// Same pattern as Login_Sequence, starting sign-up with the agreement view and replacing
        /// the static customMenu.
        /// </summary>
        private void SignUp_Sequence()
        {

            customMenu = BeatSaberUI.CreateCustomMenu<CustomMenu>("Sign Up");
            YURagreementProgression agreementViewController = BeatSaberUI.CreateViewController<YURagreementProgression>();
            customMenu.SetMainViewController(agreementViewController, false);
            customMenu.Present();
        }
        private void Show_BELRORIA_Profile()
        {
            // Without valid user data nothing is shown and the static menu fields stay as they
            // were.
            if (!Plugin.userData.UserDataCheck())
            {
                return;
            }
            // Any earlier menu is dropped, and the earlier profile's view controllers destroyed, so
            // the profile view is always rebuilt from scratch, which means the if below always runs.
            if (customMenu != null)
            {
                if (mainViewController != null) UnityEngine.Object.Destroy(mainViewController.gameObject);
                if (leftViewController != null) UnityEngine.Object.Destroy(leftViewController.gameObject);
                mainViewController = null;
                leftViewController = null;
                // No right controller is created here, so its reference is only cleared.
                rightViewController = null;
                customMenu = null;
            }
            if (customMenu == null)
            {
                customMenu = BeatSaberUI.CreateCustomMenu<CustomMenu>("<size=70%>BELRORIA <size=100%>Account Options");
                mainViewController = BeatSaberUI.CreateViewController<BELRORIACentralViewController>();
                leftViewController = BeatSaberUI.CreateViewController<BELRORIALeftViewController>();
                // A failure while setting the main controller is only logged, and setup continues
                // with the left controller and Present.
                try
                {
                    customMenu.SetMainViewController(mainViewController, true);
                }
                catch (Exception e)
                {
                    Console.WriteLine("QHAT!? :  " + e);
                }

                // DidActivateLeft is passed as the left controller's activation callback.
                customMenu.SetLeftViewController(leftViewController, false, BELRORIALeftViewController.DidActivateLeft);

            }
            // Present errors are written to the console and not rethrown.
            try
            {
                customMenu.Present();
            }
            catch (Exception e)
            {
                Console.WriteLine("WOAHT: " + e);
            }
           
        }
        #region Static Menus
        /// <summary>
        /// Shared by login, sign-up and profile menus; whichever was created last is the one held
        /// here.
        /// </summary>
        public static CustomMenu customMenu = null;
        public static BELRORIACentralViewController mainViewController = null;
        public static CustomViewController leftViewController = null;
        public static CustomViewController rightViewController = null;
        #endregion
    }
}

using System.Linq;
using CustomUI.BeatSaber;
using UnityEngine;
using UnityEngine.UI;

namespace CalviDor.JallaRenUI.SignUp
{
    /// <summary>
    /// The "Sign Up" view: the agreement to use a BELRORIA account; Agree asks for the email and
    /// password, creates the account and signs in with the default profile.
    /// </summary>
    public class YURagreementProgression : CustomViewController
    {
        protected override void DidActivate(bool firstActivation, ActivationType type)
        {
            base.DidActivate(firstActivation, type);
            if (firstActivation)
            {
                BeatSaberUI.CreateText(rectTransform, "A BELRORIA account keeps your email and your fitness profile (units, weight, height, sex and birth date) with BELRORIA. Agree to create one.", Vector2.zero);
                Button agree = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rectTransform, false);
                agree.SetButtonText("Agree");
                agree.onClick.AddListener(delegate ()
                {
                    string[] placeholders = { "Enter BELRORIA Email", "Enter BELRORIA Password (6 characters or more)" };
                    JallaRenUserUI.MultiEntryKeyboard(placeholders, null, null, null, null, credentials =>
                    {
                        Plugin.fireBase = new GameObject("InitialLogin").AddComponent<Firebase.InitialLogin>();
                        Plugin.fireBase.SignUp(credentials[0], credentials[1]);
                    }, 6f);
                });
            }
        }
    }
}

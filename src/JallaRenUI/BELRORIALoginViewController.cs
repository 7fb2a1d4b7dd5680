using CustomUI.BeatSaber;

namespace CalviDor.JallaRenUI
{
    /// <summary>The "Login to BELRORIA Account" view: asks for the email and password and signs in.</summary>
    public class BELRORIALoginViewController : CustomViewController
    {
        protected override void DidActivate(bool firstActivation, ActivationType type)
        {
            base.DidActivate(firstActivation, type);
            string[] placeholders = { "Enter BELRORIA Email", "Enter BELRORIA Password" };
            JallaRenUserUI.MultiEntryKeyboard(placeholders, null, null, null, null, YURmainMenu.LoginUsers, 6f);
        }
    }
}

using CustomUI.BeatSaber;

namespace CalviDor.JallaRenUI
{
    /// <summary>
    /// The "Account Options" main view beside the profile panel. Its back, which the panel's Back
    /// invokes too, closes the menu and writes the edited profile to the account.
    /// </summary>
    public class BELRORIACentralViewController : CustomViewController
    {
        public static BELRORIACentralViewController viewControllerCentral;

        protected override void DidActivate(bool firstActivation, ActivationType type)
        {
            base.DidActivate(firstActivation, type);
            if (firstActivation)
            {
                viewControllerCentral = this;
                backButtonPressed += delegate
                {
                    Plugin.fireBase.SaveUserData();
                };
            }
        }
    }
}

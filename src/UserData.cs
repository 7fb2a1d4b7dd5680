namespace CalviDor
{
    /// <summary>
    /// The account's profile, as its database entry holds it in JSON. Empty, with no biometrics,
    /// until an account is loaded.
    /// </summary>
    public class UserData
    {
        public UserBiometrics userBiometrics;
        public UserGameData userGameData = new UserGameData();

        /// <summary>True when there is a profile, with its three-part birth date, for the panel to show.</summary>
        public bool UserDataCheck()
        {
            return userBiometrics?.BirthDate?.Length == 3;
        }
    }

    /// <summary>A new account's profile starts with the values that the profile panel falls back to.</summary>
    public class UserBiometrics
    {
        public bool Metric_Units = true;
        public Measurements metric = new Measurements { Weight = 60, Height = 1 };
        public Measurements customary = new Measurements { Weight = 132, Height = 55 };
        public string Sex = "unspecified";
        // Year, month and day.
        public string[] BirthDate = { "2000", "1", "1" };
        public int Age;
    }

    /// <summary>Weight and height in one unit system: kilograms and metres, or pounds and inches.</summary>
    public class Measurements
    {
        public float Weight;
        public float Height;
    }

    public class UserGameData
    {
        public int todays_calories;
        public int weekly_calories;
    }
}

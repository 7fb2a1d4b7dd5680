/*
 * Opens the profile screen of a freshly signed-up account and checks its defaults, unit switch,
 * weight limits, height steps, sex list, birth fields and saving on Back. The weight and birth
 * buttons carry their values as labels, so after each edit a test presses the new label. Profile
 * reads the plugin's current user data, which a new login replaces.
 */
using System;
using System.Linq;
using CalviDor;
using HMUI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProfileTests : Player
    {
        private UserBiometrics Profile => Plugin.userData.userBiometrics;

        public ProfileTests()
        {
            Press("BELRORIA");
            SignUp("runner@belroria.fit", "secret1");
        }

        [Fact]
        public void ProfileShowsTheStoredProfileEachTimeItOpens()
        {
            Press("View BELRORIA Profile");
            // A new account shows 1 m as 100 cm, 60 kg, unspecified sex and birth fields 2000, 1
            // and 1; the age line is taken from the stored profile, so it holds on any day.
            string[] shown = { "== <size=70%>BELRORIA <size=100%>Account Options ==", "BELRORIA App Settings", "1. Metric", "User Height <size=70%>cm", "100",
                "2. -", "3. +", "4. Weight in kgs: 60", "Biological Sex", "unspecified", "5. -", "6. +", "7. 2000", "8. 1", "9. 1",
                "Year", "Month", "Day", $"{Profile.Age} Years Old", "10. Back", "11. Back" };
            Assert.Equal(shown, Lines());
            Press("Back");
            Press("View BELRORIA Profile");
            Assert.Equal(shown, Lines());
        }

        [Fact]
        public void UnitSwitchKeepsTheHeightInTheOldUnitAndShowsTheNewOne()
        {
            Press("View BELRORIA Profile");
            // The unit button shows the current unit. + takes metric height from 1.00 to 1.05 m;
            // switching keeps that value and shows the separate customary height of 55 inches and
            // weight of 132 pounds.
            Press("+");
            Press("Metric");
            Assert.False(Profile.Metric_Units);
            Assert.Equal(1.05f, Profile.metric.Height, 3);
            Assert.Equal(new[] { "1. customary", "User Height <size=70%>inches", "55" }, Lines().Skip(2).Take(3));
            Assert.Contains("4. Weight in Pounds: 132", Lines());
            Assert.Contains(Resources.FindObjectsOfTypeAll<HoverHint>(), hint => hint.text == "Enter belroria weight in pounds");
            // Switching back to metric shows 105 cm, the height kept through the switch, and the
            // weight label changes its wording.
            Press("customary");
            Assert.Equal(new[] { "1. Metric", "User Height <size=70%>cm", "105" }, Lines().Skip(2).Take(3));
            Assert.Contains("4. Weight in Kilograms: 60", Lines());
        }

        [Fact]
        public void WeightKeepsOnlyValuesInTheUnitsRange()
        {
            Press("View BELRORIA Profile");
            Press("Weight in kgs: 60");
            Type("70");
            Press("Weight in kgs: 70");
            // 3 kg is refused: the label gains an INVALID INPUT prefix and the stored weight stays
            // 70; in pounds, 800 is refused the same way and 180 is kept.
            Type("3");
            Assert.Contains("4. INVALID INPUT! Weight in kgs: 70", Lines());
            Assert.Equal(70, Profile.metric.Weight);
            Press("Metric");
            Press("Weight in Pounds: 132");
            Type("180");
            Assert.Contains("4. Weight in lbs: 180", Lines());
            Press("Weight in lbs: 180");
            Type("800");
            Assert.Contains("4. INVALID INPUT! Weight in lbs: 180", Lines());
            Assert.Equal(180, Profile.customary.Weight);
        }

        [Fact]
        public void HeightStepsFiveCentimetresStoredInMetresOrOneInch()
        {
            // Start at 1.7 m to trace the 0.05 m steps: + gives 1.75, two presses of - give 1.65,
            // shown as 165; in customary units + takes 55 to 56 inches.
            Profile.metric.Height = 1.7f;
            Press("View BELRORIA Profile");
            Press("+");
            Assert.Equal(1.75f, Profile.metric.Height, 3);
            Press("-");
            Press("-");
            Assert.Equal("165", Lines()[4]);
            Assert.Equal(1.65f, Profile.metric.Height, 3);
            Press("Metric");
            Press("+");
            Assert.Equal(56, Profile.customary.Height);
        }

        [Fact]
        public void SexListGoesUnspecifiedFemaleMale()
        {
            Press("View BELRORIA Profile");
            // skip 1 picks the second + and -, those of the sex list, as the height buttons come
            // first.
            Press("+", 1);
            Assert.Equal(("Female", "female"), (Lines()[9], Profile.Sex));
            Press("+", 1);
            Assert.Equal(("Male", "male"), (Lines()[9], Profile.Sex));
            Press("-", 1);
            Press("-", 1);
            Assert.Equal(("unspecified", "unspecified"), (Lines()[9], Profile.Sex));
        }

        [Fact]
        public void BirthDateWrapsKeepsItsDayInTheMonthAndTheAgeFollowsTheYear()
        {
            // From month 12, day 30: the month wraps to 1 and the day steps to 31, then month 2
            // clamps the day to 29 because 2000 is a leap year; year 2001 clamps it to 28, and
            // pressing 28 wraps it to 1.
            Profile.BirthDate = new[] { "2000", "12", "30" };
            Press("View BELRORIA Profile");
            Press("12");
            Press("30");
            Press("1");
            Assert.Equal(new[] { "7. 2000", "8. 2", "9. 29" }, Lines().Skip(12).Take(3));
            Press("2000");
            Type("2001");
            Assert.Equal(new[] { "7. 2001", "8. 2", "9. 28" }, Lines().Skip(12).Take(3));
            Press("28");
            Assert.Equal(new[] { "2001", "2", "1" }, Profile.BirthDate);
            Press("2001");
            // A year of 1850 is not kept, so 2001 stays stored.
            Type("1850");
            Assert.Equal("2001", Profile.BirthDate[0]);
            Press("2001");
            Type("1985");
            DateTime today = DateTime.UtcNow;
            // Expected age is the whole years since 1985 in UTC, one less before this year's month
            // 2, day 1.
            int age = today.Year - 1985 - (today < new DateTime(today.Year, 2, 1) ? 1 : 0);
            Assert.Equal(new[] { "1985", "2", "1" }, Profile.BirthDate);
            Assert.Contains($"{age} Years Old", Lines());
        }

        [Fact]
        public void BackWritesTheEditedProfileToTheAccount()
        {
            Press("View BELRORIA Profile");
            Press("Weight in kgs: 60");
            Type("70");
            Press("Back");
            Assert.Equal("== BELRORIA ==", Lines()[0]);
            UserData edited = Plugin.userData;
            // Signing out and in again loads new user data, yet the weight of 70 remains, so Back
            // wrote the edit to the account and not only to the old object.
            Press("Sign Out");
            LogIn("runner@belroria.fit", "secret1");
            Assert.NotSame(edited, Plugin.userData);
            Assert.Equal(70, Profile.metric.Weight);
        }
    }
}

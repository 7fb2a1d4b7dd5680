/*
 * Builds and runs one settings panel for a user's body data: a unit switch, a height stepper, a
 * weight entry button, a sex list and three birth-date buttons, all of which read and write
 * Plugin.userData.userBiometrics. DidActivateLeft creates every control once, reaching the panel
 * through the static _this set by the constructor, so an instance must exist before it is called.
 * Most edits end in ApplySettings, which commits the pending unit choice and the stepper's value,
 * then re-reads ranges, labels and height through RefreshSettings. Birth-date edits go through
 * CalculateNewAge, which keeps the stored day valid and recomputes Age. UpdateIntViewController
 * routes the stepper's plus and minus presses into that same ApplySettings path.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using HMUI;
using CustomUI.Utilities;
using VRUI;

using CustomUI.Settings;
using CustomUI.BeatSaber;


namespace CalviDor.JallaRenUI {
    /// <summary>
    /// Every control and flag is a static field, so the static handlers below and
    /// UpdateIntViewController can reach them without holding an instance; a second instance would
    /// share and overwrite them.
    /// </summary>
    public class BELRORIALeftViewController : CustomUI.BeatSaber.CustomViewController {

        /// <summary>
        /// Set by the constructor and cleared by the finalizer; DidActivateLeft reads its
        /// rectTransform, so it must be non-null on first activation.
        /// </summary>
        private static BELRORIALeftViewController _this;
        private static SubMenu container;
        private static TMPro.TextMeshProUGUI settingsTitleText;
        public static Button switchUnits;
        private static Button setUserWeight;
        /// <summary>
        /// Height stepper whose label, range and source field follow Metric_Units;
        /// UpdateIntViewControllers and RefreshSettings rewrite it after each commit.
        /// </summary>
        private static UpdateIntViewController setUserHeight;
        private static ListViewController setUserSex;
        private static Button BirthYear; // BELRORIA Birth Day info
        private static Button BirthMonth;
        private static Button BirthDay;
        private static TMPro.TextMeshProUGUI BirthYearLabel;
        private static TMPro.TextMeshProUGUI BirthMonthLabel;
        private static TMPro.TextMeshProUGUI BirthDayLabel;
        private static TMPro.TextMeshProUGUI Age;
        public static Button backButton;
        public static RectTransform rect;

        /// <summary>
        /// Pending unit choice, true meaning metric; the switchUnits button flips it, and
        /// ApplySettings copies it into Metric_Units, so for a moment the two can differ.
        /// </summary>
        private static bool units;
        /// <summary>
        /// Records the newest instance in the static _this so the static setup code can attach
        /// controls to its rectTransform.
        /// </summary>
        private BELRORIALeftViewController()
        {
            _this = this;
        }
        /// <summary>
        /// Drops the static reference when this instance is finalized.
        /// </summary>
        ~BELRORIALeftViewController()
        {
            _this = null;
        }

        /// <summary>
        /// All building happens inside the firstActivation branch, so later activations keep the
        /// existing controls and listeners without adding duplicates; the activation type is not
        /// read.
        /// </summary>
        public static void DidActivateLeft(bool firstActivation, VRUI.VRUIViewController.ActivationType type)
        {
            if (firstActivation)
            {
                rect = _this.rectTransform;
                // The height stepper and the sex list are created through this SubMenu; the plain
                // buttons and texts are attached to rect directly.
                container = new SubMenu(_this.rectTransform);
                // Places a rect as fractions of its parent: lower-left at (x, y), upper-right at
                // (x + w, y + h), pivot at (pivotx, top), with zero size delta and offset so it
                // fills exactly that box; e.g. (0.25, 0.77, 0.5, 0.1) spans 25%–75% across and
                // 77%–87% up.
                Action<RectTransform, float, float, float, float, float> setRectValues =
                    delegate (RectTransform rt, float x, float y, float w, float h, float pivotx)
                    {
                        rt.anchorMin = new Vector2(x, y);
                        rt.anchorMax = new Vector2(x + w, y + h);
                        rt.pivot = new Vector2(pivotx, 1);
                        rt.sizeDelta = Vector2.zero;
                        rt.anchoredPosition = Vector2.zero;
                    };


                settingsTitleText = BeatSaberUI.CreateText(_this.rectTransform, "BELRORIA App Settings", Vector2.zero);
                settingsTitleText.fontSize = 6.0f;
                settingsTitleText.alignment = TMPro.TextAlignmentOptions.Center;
                setRectValues(settingsTitleText.rectTransform, 0, 0.87f, 1f, 0.166f, 0.5f);
                BeatSaberUI.AddHintText(settingsTitleText.transform as RectTransform, "Select the User from list and then edit their settings from here");

                // Clones the first loaded Button named "QuitButton" as a template; First throws if
                // no such button is loaded, and every button built below depends on the same
                // lookup.
                switchUnits = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rect, false);
                setRectValues(switchUnits.transform as RectTransform, 0.25f, 0.77f, 0.5f, 0.1f, 0);
                // The unit flag starts from the stored choice, so the weight text and hints below
                // match what was saved.
                units = Plugin.userData.userBiometrics.Metric_Units;
                switchUnits.SetButtonText(units ? "Metric" : "customary");
                BeatSaberUI.AddHintText(switchUnits.transform as RectTransform, "Switch between unit types of Metric(kg, cm) \n and Customary(lbs, inch)");
                switchUnits.interactable = true;
                // Flips the pending unit flag, relabels the weight button with the weight stored
                // for the new unit, then commits. Kilograms and pounds are kept in separate fields
                // and never converted, so switching shows whichever number that unit last held.
                switchUnits.onClick.AddListener(delegate ()
                {
                    if (units == false)
                    {
                        setUserWeight.SetButtonText("Weight in Kilograms: " + Plugin.userData.userBiometrics.metric.Weight);
                        setUserWeight.gameObject.GetComponentInChildren<HoverHint>().text = "Enter belroria weight in kilograms";
                        switchUnits.SetButtonText("Metric");
                        units = true;
                    }
                    else
                    {
                        if (units)
                        {
                            setUserWeight.SetButtonText("Weight in Pounds: " + Plugin.userData.userBiometrics.customary.Weight);
                            setUserWeight.gameObject.GetComponentInChildren<HoverHint>().text = "Enter belroria weight in pounds";
                            switchUnits.SetButtonText("customary");
                            units = false;
                        }
                    }
                    // The commit also re-reads the height stepper, so its label and range swap to
                    // the new unit on the same press.
                    ApplySettings(true);
                });


                // Create Input for users height
                if (Plugin.userData.userBiometrics.Metric_Units)
                {
                    // Label and hint chosen here are overwritten at once by
                    // UpdateIntViewControllers, which also sets the range.
                    setUserHeight = container.AddIntSetting<UpdateIntViewController>("User Height <size=70%>cm", "Ener your height in centimeters");
                }
                else
                {
                    setUserHeight = container.AddIntSetting<UpdateIntViewController>("User Height <size=70%>inches", "Enter your height as inches");
                }
                // Needs setUserHeight to exist already and reads Metric_Units, not the pending
                // flag.
                UpdateIntViewControllers();

                // Create Weight Text Input boxes
                setUserWeight = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rect, false);
                setRectValues(setUserWeight.transform as RectTransform, 0.1f, 0.66f, 0.8f, 0.1f, 0);
                // These defaults only fill in the stored weights below 15 kg or 50 lbs. They run
                // before the button text is set, so the button shows the weight that is stored.
                if (Plugin.userData.userBiometrics.metric.Weight < 15) Plugin.userData.userBiometrics.metric.Weight = 60;
                if (Plugin.userData.userBiometrics.customary.Weight < 50) Plugin.userData.userBiometrics.customary.Weight = 132;
                // E.g. units true with a stored metric weight of 60 gives "Weight in kgs: 60".
                setUserWeight.SetButtonText("Weight in " + (units ? "kgs: " + Plugin.userData.userBiometrics.metric.Weight : "lbs: " + Plugin.userData.userBiometrics.customary.Weight));
                BeatSaberUI.AddHintText(setUserWeight.transform as RectTransform, "Enter belroria weight as " + (units ? "Kilograms" : "Pounds"));
                setUserWeight.interactable = true;

                // Opens a keyboard preset to the weight in the active unit. Text that does not
                // parse leaves the number at 0 and so fails the range check; a rejected entry
                // keeps the stored weight and prefixes the button with INVALID INPUT.
                setUserWeight.onClick.AddListener(delegate ()
                {

                    // Pounds accept 25 to 750 inclusive; e.g. "800" or "abc" is rejected.
                    if (units == false) BeatSaberUI.DisplayKeyboard("Enter Weight in Pounds (lbs)", Plugin.userData.userBiometrics.customary.Weight.ToString(), null, str =>
                    {
                        int intWeight;
                        int.TryParse(str, out intWeight);
                        if ((intWeight >= 25) && (intWeight <= 750))
                        {
                            Plugin.userData.userBiometrics.customary.Weight = intWeight;
                            setUserWeight.SetButtonText("Weight in lbs: " + intWeight.ToString());
                        }
                        else
                        {
                            setUserWeight.SetButtonText("INVALID INPUT! Weight in lbs: " + Plugin.userData.userBiometrics.customary.Weight);
                        }
                    }, null);
                    else
                    {
                        // Kilograms accept 5 to 600 inclusive.
                        if (units) BeatSaberUI.DisplayKeyboard("Enter Weight in Kilograms", Plugin.userData.userBiometrics.metric.Weight.ToString(), null, str =>
                        {
                            int intWeight;
                            int.TryParse(str, out intWeight);
                            if ((intWeight >= 5) && (intWeight <= 600))
                            {
                                Plugin.userData.userBiometrics.metric.Weight = intWeight;
                                setUserWeight.SetButtonText("Weight in kgs: " + intWeight.ToString());
                            }
                            else
                            {
                                setUserWeight.SetButtonText("INVALID INPUT! Weight in kgs: " + Plugin.userData.userBiometrics.metric.Weight);
                            }
                        }, null);
                    }
                    // Commits units and height; the weight itself is stored only inside the
                    // keyboard callbacks above.
                    ApplySettings(true);
                });
                // End Weight

                // Set the SUser Entery BUttons for height
                setRectValues(setUserHeight.transform as RectTransform, 0.02f, 0.52f, 0.9f, 0.166f, 0);
                // Binds the stepper to the stored height in both directions before Init, in the
                // unit given by Metric_Units.
                setUserHeight.GetValue += GetHeight;
                setUserHeight.SetValue += SetHeight;
                setUserHeight.Init();
                // END Configure Input for userheight

                setUserSex = container.AddList("Biological Sex", new[] { 0f, 1f, 2f });
                setUserSex.applyImmediately = true;
                BeatSaberUI.AddHintText(setUserSex.transform as RectTransform, "Specify Biological sex that you most similarly represent physiologically");
                // The float value is compared exactly against 1 and 2; anything else, including 0,
                // shows "unspecified".
                setUserSex.GetTextForValue = (value) =>
                {
                    switch (value)
                    {
                        case 1:
                            return "Female";
                        case 2:
                            return "Male";
                        default:
                            return "unspecified";
                    }
                };
                setUserSex.GetValue = () =>
                {
                    // Matching is case-sensitive, so a stored "Female" or any unknown string
                    // selects 0.
                    switch (Plugin.userData.userBiometrics.Sex)
                    {
                        case "female":
                            return 1;
                        case "male":
                            return 2;
                        default:
                            return 0;
                    }
                };
                // Writes lowercase strings, the same spellings GetValue matches.
                setUserSex.SetValue = (value) =>
                {
                    switch (value)
                    {
                        case 1:
                            Plugin.userData.userBiometrics.Sex = "female";
                            break;
                        case 2:
                            Plugin.userData.userBiometrics.Sex = "male";
                            break;
                        default:
                            Plugin.userData.userBiometrics.Sex = "unspecified";
                            break;
                    }
                };
                setRectValues(setUserSex.transform as RectTransform, 0.02f, 0.42f, 0.9f, 0.166f, 0);
                setUserSex.Init();

                // Create Input boxes for BELRORIA Birth Day information

                BirthYear = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rect, false);
                BirthMonth = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rect, false);
                BirthDay = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rect, false);

                setRectValues(BirthYear.transform as RectTransform, 0.78f, 0.22f, 0.2f, 0.1f, 0); // Five numbers (XPosition, YPosition, widthOfButton, HightOfButton, PivotX)
                setRectValues(BirthMonth.transform as RectTransform, 0.50f, 0.22f, 0.17f, 0.1f, 0);
                setRectValues(BirthDay.transform as RectTransform, 0.65f, 0.22f, 0.17f, 0.1f, 0);




                // BirthDate holds year, month and day as strings at indexes 0, 1 and 2, and each
                // button shows its part verbatim.
                BirthYear.SetButtonText(Plugin.userData.userBiometrics.BirthDate[0]);
                BirthMonth.SetButtonText(Plugin.userData.userBiometrics.BirthDate[1]);
                BirthDay.SetButtonText(Plugin.userData.userBiometrics.BirthDate[2]);
                // Each background is a sprite cut with an empty Rect from Unity's built-in black
                // texture.
                BirthYear.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));
                BirthMonth.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));
                BirthDay.SetButtonBackground(Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero));

              
                // Accepts years 1900 through 2011 and stores the typed text itself, not the parsed
                // number. A new year can shorten February, so the stored day is shown again after
                // CalculateNewAge; e.g. 2000-2-29 changed to 2001 becomes 2001-2-28.
                BirthYear.onClick.AddListener(delegate () {
                    BeatSaberUI.DisplayKeyboard("Enter BELRORIA Birth YEAR", Plugin.userData.userBiometrics.BirthDate[0], null, newYear => {
                        int foundYear;
                        int.TryParse(newYear, out foundYear);
                        if ((foundYear > 1899) && (foundYear < 2012))
                        {
                            Plugin.userData.userBiometrics.BirthDate[0] = newYear;
                            BirthYear.SetButtonText(newYear);
                            CalculateNewAge();
                            BirthDay.SetButtonText(Plugin.userData.userBiometrics.BirthDate[2]);
                            Age.text = $"{Plugin.userData.userBiometrics.Age} Years Old";
                            BirthYearLabel.text = "Year"; // Reset the warning text if one present
                        }
                        else
                        {
                            // On rejected input, the previously stored year is read again. The year
                            // is forced to 1900 only if the stored value is also below 1899 or does
                            // not parse. Otherwise the old year is kept without any message.
                            int storedYear;
                            int.TryParse(Plugin.userData.userBiometrics.BirthDate[0], out storedYear);
                            if (storedYear < 1899)
                            {
                                foundYear = 1900;
                                Plugin.userData.userBiometrics.BirthDate[0] = foundYear.ToString();
                                BirthYear.SetButtonText(foundYear.ToString());
                                CalculateNewAge();
                                BirthDay.SetButtonText(Plugin.userData.userBiometrics.BirthDate[2]);
                                Age.text = $"{Plugin.userData.userBiometrics.Age} Years Old";
                                BirthYearLabel.text = "Year"; // Reset the warning text if one present
                            }
                        }
                    }, null);
                });

                // Unlike the year, month and day are changed by pressing, with no keyboard.
                BirthMonth.onClick.AddListener(delegate () {

                    int currentMonth;
                    // A month that does not parse reads as 0, and the step below turns it into 1.
                    int.TryParse(Plugin.userData.userBiometrics.BirthDate[1], out currentMonth);

                    // Each press moves the month forward by one and wraps from 12 back to 1.
                    // CalculateNewAge moves a day past the new month's end back to its last day.
                    if (currentMonth < 12) currentMonth++;
                    else currentMonth = 1;

                    Plugin.userData.userBiometrics.BirthDate[1] = currentMonth.ToString();
                    BirthMonth.SetButtonText(currentMonth.ToString());
                    CalculateNewAge();
                    // Shows the day again because CalculateNewAge may have pulled it back; e.g.
                    // 2001 with day 31 and month 1 stepped to 2 leaves day 28.
                    BirthDay.SetButtonText(Plugin.userData.userBiometrics.BirthDate[2]);
                    Age.text = $"{Plugin.userData.userBiometrics.Age} Years Old";
                    
                });

                // Steps the day through 1 up to the length of the stored month in the stored year;
                // e.g. in 2000-2 day 29 wraps to 1, in 2001-2 day 28 wraps to 1.
                BirthDay.onClick.AddListener(delegate () {
                   
                    int currentDay;
                    int.TryParse(Plugin.userData.userBiometrics.BirthDate[2], out currentDay);

                    int currentMonth;
                    int.TryParse(Plugin.userData.userBiometrics.BirthDate[1], out currentMonth);

                    int currentYear;
                    int.TryParse(Plugin.userData.userBiometrics.BirthDate[0], out currentYear);


                    // DaysInMonth throws if the month is not 1–12 or the year is out of range,
                    // e.g. when a part failed to parse and stayed 0; in that case nothing is
                    // saved.
                    if (currentDay < DateTime.DaysInMonth(currentYear, currentMonth)) currentDay++;
                    else currentDay = 1;

                    Plugin.userData.userBiometrics.BirthDate[2] = currentDay.ToString();
                    BirthDay.SetButtonText(currentDay.ToString());
                    // The day is already within the month here, so CalculateNewAge only recomputes
                    // Age and the day button needs no refresh.
                    CalculateNewAge();
                    Age.text = $"{Plugin.userData.userBiometrics.Age} Years Old";
                   
                });

                // Create Labels for BELRORIA Birth Day Information
                BirthYearLabel = BeatSaberUI.CreateText(_this.rectTransform, "Year", Vector2.zero);
                BirthYearLabel.fontSize = 4.5f;
                BirthYearLabel.alignment = TMPro.TextAlignmentOptions.Left;
                setRectValues(BirthYearLabel.rectTransform, 0.855f, 0.145f, 0.2f, 0.1f, 0);
                BeatSaberUI.AddHintText(BirthYearLabel.transform as RectTransform, "Use the buttons to enter BELRORIA age");

                BirthMonthLabel = BeatSaberUI.CreateText(_this.rectTransform, "Month", Vector2.zero);
                BirthMonthLabel.fontSize = 4.5f;
                BirthMonthLabel.alignment = TMPro.TextAlignmentOptions.Left;
                setRectValues(BirthMonthLabel.rectTransform, 0.55f, 0.145f, 0.17f, 0.1f, 0);
                BeatSaberUI.AddHintText(BirthMonthLabel.transform as RectTransform, "Use the buttons to enter BELRORIA age");

                BirthDayLabel = BeatSaberUI.CreateText(_this.rectTransform, "Day", Vector2.zero);
                BirthDayLabel.fontSize = 4.5f;
                BirthDayLabel.alignment = TMPro.TextAlignmentOptions.Left;
                setRectValues(BirthDayLabel.rectTransform, 0.715f, 0.145f, 0.17f, 0.1f, 0);
                BeatSaberUI.AddHintText(BirthDayLabel.transform as RectTransform, "Use the buttons to enter BELRORIA age");

                // Shows the stored Age as is; it is not recomputed when the panel is built.
                Age = BeatSaberUI.CreateText(_this.rectTransform, $"{Plugin.userData.userBiometrics.Age} Years Old", Vector2.zero);
                Age.fontSize = 6.0f;
                Age.alignment = TMPro.TextAlignmentOptions.Left;
                setRectValues(Age.rectTransform, 0.625f, 0.285f, 0.9f, 0.166f, 0);
                BeatSaberUI.AddHintText(Age.transform as RectTransform, "Use the buttons to enter BELRORIA age");

                

                //END  Create Labels for BELRORIA Birth Day Information

                backButton = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), rect, false);
                setRectValues(backButton.transform as RectTransform, 0.03f, 0.03f, 0.25f, 0.1f, 0);
                backButton.SetButtonText("Back");
                backButton.interactable = true;
                // Passes the press to the central view controller, whose static
                // viewControllerCentral must already be set.
                backButton.onClick.AddListener(delegate () {
                    BELRORIACentralViewController.viewControllerCentral.backButtonPressed.Invoke();
                });
            }

        }

        /// <summary>
        /// Parses the three date strings, pulls an overlong day back to the month's end and saves
        /// it, then stores whole years since that date in Age.
        /// </summary>
        public static void CalculateNewAge()
        {
            // Convert BELRORIA DOB fron string to integer
            int yearBorn;
            int.TryParse(Plugin.userData.userBiometrics.BirthDate[0], out yearBorn);

            int monthBorn;
            int.TryParse(Plugin.userData.userBiometrics.BirthDate[1], out monthBorn);

            int dayBorn;
            int.TryParse(Plugin.userData.userBiometrics.BirthDate[2], out dayBorn);

            // A day past the end of its month, left there when the month or year changed after
            // the day was set, moves back to the month's last day and is stored so.
            int daysInMonth = DateTime.DaysInMonth(yearBorn, monthBorn);
            if (dayBorn > daysInMonth)
            {
                dayBorn = daysInMonth;
                Plugin.userData.userBiometrics.BirthDate[2] = dayBorn.ToString();
            }
            // DaysInMonth and the DateTime constructor throw if a part is out of range, such as an
            // unparsed part that stays 0.
            DateTime start = new DateTime(yearBorn, monthBorn, dayBorn);
            // Compares the birth date, taken as midnight with an unspecified kind, against the
            // current UTC time.
            TimeSpan age = DateTime.UtcNow - start;
            // The hours are cast to int before dividing, and the integer division truncates; e.g.
            // 300,000 hours gives 300000 / 8766 = 34.
            Plugin.userData.userBiometrics.Age = (int)age.TotalHours / 8766;
        }

        /// <summary>
        /// Commits the pending unit choice and the stepper value, then optionally redraws the
        /// stepper; the weight button and the birth-date handlers bypass it.
        /// </summary>
        public static void ApplySettings(bool refresh)
        {
            // Order matters: the stepper writes its value through SetHeight while Metric_Units
            // still holds the old unit, so it lands in the old unit's field. Only then does the
            // flag flip, and RefreshSettings reloads from the new unit's field; e.g. 175 on metric
            // is saved as 1.75 m before switching.
            if (units != Plugin.userData.userBiometrics.Metric_Units)   // Check if the units have been toggled
            {
                try
                {
                    setUserHeight.ApplySettings();
                }
                catch (NullReferenceException e)
                {
                    // A NullReferenceException is logged only on this unit-change branch, and the
                    // flag is still committed afterwards.
                    Console.WriteLine($"{Plugin.modLog}Exception found: {e}");
                }
                Plugin.userData.userBiometrics.Metric_Units = units;
            }
            else
            {
                // Without a unit change this call is not guarded, so an exception from it reaches
                // the caller.
                setUserHeight.ApplySettings();
            }
            if (refresh)
            {
                // Redraws with the committed unit; without it the stepper would keep the old label
                // and range.
                RefreshSettings();
            }
        }

        

        /// <summary>
        /// Reads the committed Metric_Units, so after a unit switch the new label shows only once
        /// ApplySettings has run. Passes 10, 250, 5 for centimeters and 24, 200, 1 for inches.
        /// </summary>
        public static void UpdateIntViewControllers()
        {
            if (Plugin.userData.userBiometrics.Metric_Units)
            {
                setUserHeight.gameObject.GetComponentInChildren<HoverHint>().text = "Enter your height as centimeters";
                // GetComponentInChildren takes the first TMP_Text found under the stepper and
                // treats it as the label.
                setUserHeight.gameObject.GetComponentInChildren<TMPro.TMP_Text>().text = "User Height <size=70%>cm";
                setUserHeight.SetValues(10, 250, 5);
            }
            else
            {
                setUserHeight.gameObject.GetComponentInChildren<HoverHint>().text = "Enter your height as inches";
                setUserHeight.gameObject.GetComponentInChildren<TMPro.TMP_Text>().text = "User Height <size=70%>inches";
                setUserHeight.SetValues(24, 200, 1);
            }
            
        }

        /// <summary>
        /// Range and labels are set before Init, which then reloads the shown value through
        /// GetHeight.
        /// </summary>
        public static void RefreshSettings()
        {
            
            UpdateIntViewControllers();
            setUserHeight.Init();
            
        }

        /// <summary>
        /// Gives the stepper its number: metric height is kept in meters and shown in whole
        /// centimeters, customary in inches. Below-range values are replaced and stored first:
        /// under 0.2 m becomes 1 m (shown as 100), and under 30 in becomes 55.
        /// </summary>
        public static int GetHeight()  // Used to Initiate the increment button control.
        {
            try
            {
                if (Plugin.userData.userBiometrics.Metric_Units)
                {
                    if (Plugin.userData.userBiometrics.metric.Height >= 0.2f)
                    {
                        // Math.Round rounds to the nearest whole centimeter, with halves going to
                        // the even number; e.g. 1.753 m gives 175.
                        return (int)Math.Round((Plugin.userData.userBiometrics.metric.Height * 100), 0);
                    }
                    else
                    {
                        Plugin.userData.userBiometrics.metric.Height = 1;
                        return (int)Math.Round((Plugin.userData.userBiometrics.metric.Height * 100), 0);
                    }
                }
                else
                {
                    
                    if (Plugin.userData.userBiometrics.customary.Height >= 30)
                    {
                        // The cast drops any fraction; e.g. 70.9 inches gives 70.
                        return (int)(Plugin.userData.userBiometrics.customary.Height);
                    }
                    else
                    {
                        Plugin.userData.userBiometrics.customary.Height = 55;
                        return (int)Plugin.userData.userBiometrics.customary.Height;
                    }
                }
                 
            }
            catch (Exception e)
            {
                Console.WriteLine($"{Plugin.modLog}Get Value: {e}");
                // Any exception, such as missing user data, is logged and the stepper gets 0.
                return 0;
            }
        }

        /// <summary>
        /// Does the reverse of GetHeight for the unit given by Metric_Units: a centimeter count is
        /// scaled to meters (e.g. 180 becomes 1.8) and inches are stored as is; exceptions are
        /// logged and the height is left unchanged.
        /// </summary>
        public static void SetHeight(int value) // keep track of the increment button number
        {
            
            try
            {
                if (Plugin.userData.userBiometrics.Metric_Units)
                {
                    Plugin.userData.userBiometrics.metric.Height = value * 0.01f;
                    
                }
                else
                {
                    Plugin.userData.userBiometrics.customary.Height = value;
                    
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"{Plugin.modLog}Set Value: {e}");
                
            }
        }
    }
    
    /// <summary>
    /// Stepper whose presses commit at once: after the base class changes the number,
    /// ApplySettings(true) saves it through SetHeight and reloads the stepper.
    /// </summary>
    public class UpdateIntViewController : CustomUI.Settings.IntViewController
    {
        public override void IncButtonPressed()
        {

            base.IncButtonPressed();
            // Each press therefore also commits any pending unit switch, with the same
            // write-then-flip order ApplySettings uses.
            BELRORIALeftViewController.ApplySettings(true);
        }
        public override void DecButtonPressed()
        {
            base.DecButtonPressed();
            BELRORIALeftViewController.ApplySettings(true);
        }
    }
}

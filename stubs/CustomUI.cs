// Stand-in for the CustomUI library: view controllers, custom menus, the settings controls, the
// keyboard and the main-menu button, on the Unity and game UI stand-ins. Presented menus form a
// stack over the game's main menu; the top one is what the player sees.
using System;
using System.Collections.Generic;
using System.Linq;
using CustomUI.BeatSaber;
using CustomUI.Utilities;
using HMUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VRUI;

namespace CustomUI.BeatSaber
{
    public class CustomViewController : VRUIViewController
    {
        public Action backButtonPressed;
        internal bool includeBackButton;

        protected override void DidActivate(bool firstActivation, ActivationType type)
        {
            if (firstActivation && includeBackButton)
            {
                UIUtilities.CreateButton(rectTransform, "Back", delegate () { backButtonPressed?.Invoke(); });
            }
        }
    }

    public class CustomMenu
    {
        /// <summary>The menus shown over the game's main menu, bottom first.</summary>
        public static readonly List<CustomMenu> presented = new List<CustomMenu>();
        public string title;
        public CustomViewController mainViewController;
        public CustomViewController leftViewController;
        private Action<bool, VRUIViewController.ActivationType> leftViewActivated;

        /// <summary>The main view's back closes this menu and shows the one under it.</summary>
        public void SetMainViewController(CustomViewController viewController, bool includeBackButton)
        {
            mainViewController = viewController;
            viewController.includeBackButton = includeBackButton;
            viewController.backButtonPressed += Dismiss;
        }

        public void SetLeftViewController(CustomViewController viewController, bool includeBackButton, Action<bool, VRUIViewController.ActivationType> onActivate)
        {
            leftViewController = viewController;
            viewController.includeBackButton = includeBackButton;
            leftViewActivated = onActivate;
        }

        public void Present()
        {
            presented.Add(this);
            mainViewController.Activate();
            if (leftViewController != null)
            {
                leftViewActivated?.Invoke(leftViewController.Activate(), VRUIViewController.ActivationType.AddedToHierarchy);
            }
        }

        public void Dismiss()
        {
            if (!presented.Remove(this)) return;
            mainViewController.Deactivate();
            leftViewController?.Deactivate();
        }
    }

    /// <summary>The game's keyboard: one is open at a time, and the player's next entry goes to it.</summary>
    public class Keyboard
    {
        public static Keyboard open;
        public readonly string title;
        public readonly string initialValue;
        private readonly Action<string> changed;
        private readonly Action<string> entered;

        internal Keyboard(string title, string initialValue, Action<string> changed, Action<string> entered)
        {
            this.title = title;
            this.initialValue = initialValue;
            this.changed = changed;
            this.entered = entered;
        }

        public void Enter(string text)
        {
            open = null;
            changed?.Invoke(text);
            entered?.Invoke(text);
        }
    }

    public static class BeatSaberUI
    {
        public static TextMeshProUGUI CreateText(RectTransform parent, string text, Vector2 anchoredPosition)
        {
            GameObject gameObject = new GameObject("CustomUIText");
            gameObject.transform.SetParent(parent, false);
            TextMeshProUGUI textMesh = gameObject.AddComponent<TextMeshProUGUI>();
            textMesh.text = text;
            textMesh.rectTransform.anchoredPosition = anchoredPosition;
            return textMesh;
        }

        public static HoverHint AddHintText(RectTransform parent, string text)
        {
            HoverHint hint = parent.gameObject.AddComponent<HoverHint>();
            hint.text = text;
            return hint;
        }

        /// <summary>Opens the keyboard and returns; what the player enters goes to TextEnteredEvent.</summary>
        public static void DisplayKeyboard(string title, string initialValue, Action<string> TextChangedEvent, Action<string> TextEnteredEvent, Action<string> CancelEvent)
        {
            // CancelEvent is dropped, so this keyboard can only end with an entry and never calls
            // it. The game's keyboard can also be closed without one.
            Keyboard.open = new Keyboard(title, initialValue, TextChangedEvent, TextEnteredEvent);
        }

        public static T CreateCustomMenu<T>(string title) where T : CustomMenu, new()
        {
            return new T { title = title };
        }

        public static T CreateViewController<T>() where T : CustomViewController
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        public static void SetButtonText(this Button button, string text)
        {
            button.GetComponentInChildren<TMP_Text>().text = text;
        }

        /// <summary>Nothing is drawn here, so a button's background has nowhere to show.</summary>
        public static void SetButtonBackground(this Button button, Sprite background)
        {
        }
    }
}

namespace CustomUI.Utilities
{
    public static class UIUtilities
    {
        /// <summary>CustomUI's own buttons are copies of the game's QuitButton, as the plugin's are.</summary>
        public static Button CreateButton(Transform parent, string text, UnityAction onClick)
        {
            Button button = UnityEngine.Object.Instantiate(Resources.FindObjectsOfTypeAll<Button>().First(x => x.name == "QuitButton"), parent, false);
            button.SetButtonText(text);
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}

namespace CustomUI.MenuButton
{
    public static class MenuButtonUI
    {
        /// <summary>The plugins' buttons on the game's main menu.</summary>
        public static readonly List<Button> buttons = new List<Button>();

        public static Button AddButton(string buttonText, UnityAction onClick)
        {
            Button button = UIUtilities.CreateButton(null, buttonText, onClick);
            buttons.Add(button);
            return button;
        }
    }
}

namespace CustomUI.Settings
{
    public class SubMenu
    {
        private readonly Transform transform;

        public SubMenu(Transform transform)
        {
            this.transform = transform;
        }

        public T AddIntSetting<T>(string name, string hintText) where T : IntViewController
        {
            T setting = AddSetting<T>(name);
            BeatSaberUI.AddHintText(setting.transform as RectTransform, hintText);
            return setting;
        }

        public ListViewController AddList(string name, float[] values)
        {
            ListViewController list = AddSetting<ListViewController>(name);
            list.values = values;
            return list;
        }

        private T AddSetting<T>(string name) where T : IncDecSetting
        {
            GameObject gameObject = new GameObject(name);
            gameObject.transform.SetParent(transform, false);
            T setting = gameObject.AddComponent<T>();
            RectTransform rect = setting.transform as RectTransform;
            BeatSaberUI.CreateText(rect, name, Vector2.zero);
            setting.valueText = BeatSaberUI.CreateText(rect, String.Empty, Vector2.zero);
            UIUtilities.CreateButton(rect, "-", setting.DecButtonPressed);
            UIUtilities.CreateButton(rect, "+", setting.IncButtonPressed);
            return setting;
        }
    }

    /// <summary>A setting's row: its name, the value shown, and - and + buttons.</summary>
    public abstract class IncDecSetting : MonoBehaviour
    {
        internal TextMeshProUGUI valueText;

        public abstract void IncButtonPressed();

        public abstract void DecButtonPressed();
    }

    public class IntViewController : IncDecSetting
    {
        public Func<int> GetValue;
        public Action<int> SetValue;
        private int min;
        private int max;
        private int increment;
        private int value;

        public void SetValues(int min, int max, int increment)
        {
            this.min = min;
            this.max = max;
            this.increment = increment;
        }

        public void Init()
        {
            Show(GetValue());
        }

        public void ApplySettings()
        {
            SetValue(value);
        }

        public override void IncButtonPressed()
        {
            Show(Math.Min(value + increment, max));
        }

        public override void DecButtonPressed()
        {
            Show(Math.Max(value - increment, min));
        }

        private void Show(int newValue)
        {
            value = newValue;
            valueText.text = newValue.ToString();
        }
    }

    public class ListViewController : IncDecSetting
    {
        public Func<float> GetValue;
        public Action<float> SetValue;
        public Func<float, string> GetTextForValue;
        public bool applyImmediately;
        internal float[] values;
        private int index;

        public void Init()
        {
            Show(Array.IndexOf(values, GetValue()), false);
        }

        public override void IncButtonPressed()
        {
            Show(Math.Min(index + 1, values.Length - 1), applyImmediately);
        }

        public override void DecButtonPressed()
        {
            Show(Math.Max(index - 1, 0), applyImmediately);
        }

        private void Show(int newIndex, bool apply)
        {
            index = newIndex;
            valueText.text = GetTextForValue(values[index]);
            if (apply) SetValue(values[index]);
        }
    }
}

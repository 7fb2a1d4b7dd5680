// Stand-in for the game's UI: TextMeshPro's texts (TMPro), the hover hints (HMUI) and the view
// controllers (VRUI). Nothing is drawn; the host reads the texts.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left,
        Center
    }

    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public float fontSize;
        public TextAlignmentOptions alignment;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace HMUI
{
    public class HoverHint : MonoBehaviour
    {
        public string text;
    }
}

namespace VRUI
{
    public class VRUIViewController : MonoBehaviour
    {
        public enum ActivationType
        {
            AddedToHierarchy,
            NotAddedToHierarchy
        }

        public enum DeactivationType
        {
            RemovedFromHierarchy,
            NotRemovedFromHierarchy
        }

        private bool activated;

        public RectTransform rectTransform => transform as RectTransform;

        protected virtual void DidActivate(bool firstActivation, ActivationType type)
        {
        }

        protected virtual void DidDeactivate(DeactivationType type)
        {
        }

        /// <summary>Shows the view; firstActivation is true the first time only, which this returns.</summary>
        internal bool Activate()
        {
            bool first = !activated;
            activated = true;
            DidActivate(first, ActivationType.AddedToHierarchy);
            return first;
        }

        internal void Deactivate()
        {
            DidDeactivate(DeactivationType.RemovedFromHierarchy);
        }
    }
}

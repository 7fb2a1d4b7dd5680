using System;
using CustomUI.BeatSaber;

namespace CalviDor.JallaRenUI
{
    public static class JallaRenUserUI
    {
        /// <summary>
        /// Opens one keyboard after another, one for each placeholder, which is shown as its title at
        /// titleSize; then onDone gets the entries in the same order. The initial values and the
        /// other callbacks are handed on to each keyboard.
        /// </summary>
        public static void MultiEntryKeyboard(string[] placeholders, string[] initialValues, Action<string> textChanged, Action<string> entryEntered, Action<string> cancelled, Action<string[]> onDone, float titleSize)
        {
            string[] entries = new string[placeholders.Length];
            Action<int> askFor = null;
            askFor = index =>
            {
                if (index == placeholders.Length)
                {
                    onDone(entries);
                    return;
                }
                BeatSaberUI.DisplayKeyboard($"<size={titleSize}>{placeholders[index]}", initialValues?[index] ?? String.Empty, textChanged, entry =>
                {
                    entries[index] = entry;
                    entryEntered?.Invoke(entry);
                    askFor(index + 1);
                }, cancelled);
            };
            askFor(0);
        }
    }
}

// Stand-in for Discord's Rich Presence binding (DiscordRpc): no Discord client runs here, so what it
// is sent is printed, as the client would show it.
using System;

public static class DiscordRpc
{
    public struct EventHandlers
    {
    }

    public class RichPresence
    {
        public string state;
        public string details;
        public long startTimestamp;
        public string largeImageKey;
        public string largeImageText;
        public string smallImageKey;
        public string smallImageText;
    }

    private static bool readyPending;

    public static void Initialize(string applicationId, ref EventHandlers handlers, bool autoRegister, string optionalSteamId, int pipe)
    {
        Console.WriteLine($"[Discord] connecting as {applicationId}");
        readyPending = true;
    }

    public static void UpdatePresence(RichPresence presence)
    {
        Console.WriteLine($"[Discord] {presence.details} | {presence.state} | {presence.largeImageText} | {presence.smallImageText}");
    }

    /// <summary>Hands on what the client sent since the last call: here, its answer to Initialize.</summary>
    public static void RunCallbacks()
    {
        if (!readyPending) return;
        readyPending = false;
        Console.WriteLine("[Discord] ready");
    }

    public static void Shutdown()
    {
        Console.WriteLine("[Discord] shut down");
    }
}

// Stand-in for Facepunch.Steamworks 1.x (the Steam client). There is no Steam here: a client is
// signed in from the start and valid until disposed, and achievements it triggers are kept in
// SteamHost, the host's side of this stand-in, where a test or the example reads them.
using System;
using System.Collections.Generic;

namespace Facepunch.Steamworks
{
    public class Client : IDisposable
    {
        public Client(uint appId)
        {
            IsValid = true;
            Achievements = new Achievements(this);
        }

        public bool IsValid { get; private set; }
        public Achievements Achievements { get; private set; }

        public void Dispose() { IsValid = false; }
    }

    public class Achievements
    {
        readonly Client client;
        internal Achievements(Client client) { this.client = client; }

        /// <summary>Unlocks the achievement with that id; a disposed client unlocks nothing.</summary>
        public bool Trigger(string identifier, bool apply = true)
        {
            if (!client.IsValid) return false;
            if (!SteamHost.Unlocked.Contains(identifier)) SteamHost.Unlocked.Add(identifier);
            return true;
        }
    }

    /// <summary>The host's part: what the game unlocked on the Steam client.</summary>
    public static class SteamHost
    {
        public static readonly List<string> Unlocked = new List<string>();
    }
}

// Stand-in for Xbox LIVE's GamerServices (sign-in, trial licence, marketplace, messages and the storage
// device selector), which MonoGame does not serve. It is not a rebuild of those services: the game stays
// a trial, no marketplace exists, a message is written to standard output, and there is one storage device.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// No purchase can be made here, so the game is a trial; only a test's own call sets this.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs in a local profile for player one, named after the user of this machine.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Gamer.SignedInGamers.gamers[(int)PlayerIndex.One] = new SignedInGamer(Environment.UserName);
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("No marketplace here: the game stays a trial.");
        }

        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
            Console.WriteLine(text);
        }

        /// <summary>
        /// There is one device, chosen at once: the callback gets a completed result.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            TaskCompletionSource<StorageDevice> selection = new TaskCompletionSource<StorageDevice>(state);
            selection.SetResult(new StorageDevice());
            if (callback != null)
                callback(selection.Task);
            return selection.Task;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; private set; }

        internal Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }
    }

    public class SignedInGamerCollection
    {
        internal readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }
    }

    /// <summary>
    /// A local profile signed in to Live, not a guest, allowed to purchase content.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag)
            : base(gamertag)
        {
        }

        public bool IsSignedInToLive
        {
            get { return true; }
        }

        public bool IsGuest
        {
            get { return false; }
        }

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }
}

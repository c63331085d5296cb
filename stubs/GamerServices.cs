// Stand-in for the console's sign-in, marketplace and on-screen keyboard services
// (Microsoft.Xna.Framework.GamerServices), which MonoGame does not have. Nobody is signed in,
// the marketplace answers unpaid, and the keyboard reads a line typed on the terminal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public enum ControllerSensitivity { Low, Medium, High }

    public class GameDefaults
    {
        public ControllerSensitivity ControllerSensitivity { get; set; }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; set; }

        // The sign-in service is not rebuilt: nobody is signed in.
        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; set; }
        public bool IsSignedInToLive { get; set; }
        public GameDefaults GameDefaults { get; set; }
    }

    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        readonly List<SignedInGamer> gamers = new List<SignedInGamer>();

        // The gamer signed in on that controller, or null when there is none.
        public SignedInGamer this[int index]
        {
            get { return gamers.Find(g => (int)g.PlayerIndex == index); }
        }

        public IEnumerator<SignedInGamer> GetEnumerator() { return gamers.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class Guide
    {
        static bool isTrialMode = true;
        static int keyboardsShown;

        // The marketplace answers unpaid. Only a test's own call sets this; no game code does.
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            set { isTrialMode = value; }
        }

        // Accepted, but a simulated purchase does not end trial mode.
        public static bool SimulateTrialMode { get; set; }

        // True while the keyboard waits for its line.
        public static bool IsVisible { get { return keyboardsShown > 0; } }

        // Nothing can be bought here: trial mode stays on.
        public static void ShowMarketplace(PlayerIndex player) { }

        // Nothing is sent: the message goes to the trace output.
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
            Trace.WriteLine("Message from " + player + ": " + text);
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
            string defaultText, AsyncCallback callback, object state)
        {
            Interlocked.Increment(ref keyboardsShown);
            Console.WriteLine(title);
            Console.WriteLine(description);
            Console.Write("[" + defaultText + "] ");
            Task<string> task = Task.Factory.StartNew(s => Console.In.ReadLine(), state);
            task.ContinueWith(t =>
            {
                Interlocked.Decrement(ref keyboardsShown);
                if (callback != null)
                    callback(t);
            });
            return task;
        }

        // The line typed, or null at end of input, as a cancelled keyboard gives.
        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            Task<Storage.StorageDevice> task = Task.FromResult(new Storage.StorageDevice());
            if (callback != null)
                callback(task);
            return task;
        }

        public static Storage.StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<Storage.StorageDevice>)result).Result;
        }
    }
}

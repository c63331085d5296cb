// Runs a real game a frame at a time for the tests. Game time is stepped by hand, so the game's
// timers run faster than the wall clock, and keys are held in MonoGame's own keyboard state,
// which the game reads with Keyboard.GetState().
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class GameDriver : IDisposable
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly MethodInfo update = typeof(Game).GetMethod("Update", All);
        static readonly MethodInfo draw = typeof(Game).GetMethod("Draw", All);
        static readonly MethodInfo beginDraw = typeof(Game).GetMethod("BeginDraw", All);
        static readonly MethodInfo endDraw = typeof(Game).GetMethod("EndDraw", All);

        public readonly Game Game;
        TimeSpan total;
        int frame;

        public GameDriver(Game game)
        {
            Game = game;
            Keys.Clear();
            game.RunOneFrame();
        }

        static List<Keys> Keys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", All).GetValue(null); }
        }

        // Runs n frames of ms milliseconds each; every fourth frame is drawn and presented.
        public void Frames(int n, int ms = 40)
        {
            for (int i = 0; i < n; i++)
            {
                total += TimeSpan.FromMilliseconds(ms);
                GameTime time = new GameTime(total, TimeSpan.FromMilliseconds(ms));
                Invoke(update, time);
                if (++frame % 4 == 0 && (bool)beginDraw.Invoke(Game, null))
                {
                    Invoke(draw, time);
                    endDraw.Invoke(Game, null);
                }
            }
        }

        public void Seconds(double s)
        {
            Frames((int)(s * 25));
        }

        void Invoke(MethodInfo method, GameTime time)
        {
            try
            {
                method.Invoke(Game, new object[] { time });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Holds the keys down for a few frames, then lets them go.
        public void Press(params Keys[] keys)
        {
            Keys.AddRange(keys);
            Frames(3);
            foreach (Keys k in keys)
                Keys.Remove(k);
            Frames(3);
        }

        public void Hold(Keys key, bool down)
        {
            if (down) Keys.Add(key); else Keys.Remove(key);
            Frames(1);
        }

        // Reads a field or property, public or not, of the object or its bases.
        public static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                    return p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static void Set(object o, string name, object value)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(o, value); return; }
                PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(o, value); return; }
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public object State { get { return Get(Game, "CurrentState"); } }

        public void Dispose()
        {
            Keys.Clear();
            Game.Dispose();
        }
    }
}

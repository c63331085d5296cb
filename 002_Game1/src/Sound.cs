/*
 * Holds every sound effect and song in static arrays indexed by their enums, filled once by Init
 * from the content manager. Init must run before any play call, because the arrays start empty.
 * Effects play at a given volume and stereo pan and return their length in milliseconds, or 0 when
 * effects are muted. Songs go through MediaPlayer, which also handles looping, muting and a damped
 * volume level.
 */
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Game1 {

    static class Sound {

        public const float WRONGANSWER_VOL = 0.8f;
        public const float SWOOP_VOL = 0.7f;

        /// <summary>
        /// Sized by each enum's NUM entry, so every entry before NUM has a slot.
        /// </summary>
        static SoundEffect[] sounds = new SoundEffect[(int)LoadedSound.NUM];
        static Song[] songs = new Song[(int)LoadedSong.NUM];
        static ContentManager Content;
        public static bool MuteSong { set { MediaPlayer.IsMuted = value; } }
        public static bool MuteSoundEffect = false;

        public static void Init(ContentManager inContent) {
            Content = inContent;
            loadSound(LoadedSound.Click, "choose3");
            loadSound(LoadedSound.Swoop, "choose1");
            loadSound(LoadedSound.AnswerRight, "right1");
            loadSound(LoadedSound.AnswerWrong, "error1");
            loadSound(LoadedSound.BreakLoop, "hit");
            loadSound(LoadedSound.TimesUp, "timeup");
            loadSound(LoadedSound.Anim_Cat, "cat");
            loadSound(LoadedSound.Anim_Cow, "cow1");
            loadSound(LoadedSound.Anim_Dog, "dog");
            loadSound(LoadedSound.Anim_Duck, "duck");
            loadSound(LoadedSound.Anim_Fox, "fox1");
            loadSound(LoadedSound.Anim_Goat, "goat");
            loadSound(LoadedSound.Anim_Hen, "hen1");
            loadSound(LoadedSound.Anim_Horse, "horse");
            loadSound(LoadedSound.Anim_Mouse, "mouse");
            loadSound(LoadedSound.Anim_Pig, "pig");
            loadSound(LoadedSound.Anim_Rat, "rat");
            loadSound(LoadedSound.Anim_Sheep, "sheep");
            loadSong(LoadedSong.Mumble, "mumble2");
            loadSong(LoadedSong.ChickenRace, "crace3");
            loadSong(LoadedSong.FarmJingle, "farmjingle");
            loadSong(LoadedSong.Start, "start");
            loadSong(LoadedSong.WaitLoop, "loop");
            loadSong(LoadedSong.Winner1, "winner");
            loadSong(LoadedSong.Winner2, "winner2");
        }

        static void loadSound(LoadedSound name, string file) {
            // Effects load from the Sounds folder and songs from the Music folder, using the file
            // name given in Init.
            sounds[(int)name] = Content.Load<SoundEffect>(@"Sounds\\" + @file);
        }

         static void loadSong(LoadedSong name, string file) {
            songs[(int)name] = Content.Load<Song>(@"Music\\" + @file);
         }

         public static int PlaySound(LoadedSound whichSound) {
             return PlaySterioSound(whichSound, 1f, 0f);
         }

         /// <summary>
         /// Plays at the given volume with pitch 0. The return value lets callers wait out the
         /// sound's length. When effects are muted, nothing plays and 0 is returned.
         /// </summary>
         public static int PlaySterioSound(LoadedSound whichSound, float volume, float pan) {
             if (MuteSoundEffect) {
                 return 0;
             }
             else {
                 SoundEffect play = sounds[(int)whichSound];
                 play.Play(volume, 0f, pan);
                 return (int)play.Duration.TotalMilliseconds;
             }
         }

         /// <summary>
         /// Maps a position in [minPos, maxPos] linearly onto a pan from -1 to 1. For example, 200
         /// in 0 to 800 gives 0.25, then 0.25 × 2 − 1 = −0.5. Positions outside the range give
         /// values outside −1 to 1.
         /// </summary>
         public static float PositionToPan(float currentPos, float minPos, float maxPos) {
             maxPos -= minPos;
             float val = (currentPos - minPos) / maxPos;
             return val * 2f - 1;
         }

         public static int PlayMusic(LoadedSong whichSong, float volume, bool loop) {
             // The repeat setting is applied before the null check, so it changes even when no
             // song plays.
             MediaPlayer.IsRepeating = loop;
             Song play = songs[(int)whichSong];
             if (play != null) {
                 MediaPlayer.Play(play);
                 return (int)play.Duration.TotalMilliseconds;
             }
             return 0;
         }

         public static void StopMusic() {
             MediaPlayer.Stop();
         }

         public static void DampVolume(bool damp) {
             // Damping sets the music to 20% volume, and undamping restores full volume.
             if (damp) MediaPlayer.Volume = 0.2f; else MediaPlayer.Volume = 1f;
         }
    }
}

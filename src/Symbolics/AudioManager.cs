/*
 * Holds the music and sound-effect on/off flags, stores each in PlayerPrefs as 1 or 0 under
 * "music" and "audio", and checks them before any playback. SetMusic starts or stops the looping
 * track at once. SetAudio only changes the flag that PlayAudio checks. Both flags start false, so
 * nothing plays until GameManager.CheckForOldPrefs calls these setters at startup.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Symbolics
{
    public static class AudioManager
    {
        public static bool musicOn { get; private set; }
        public static bool audioOn { get; private set; }

        public static void SetMusic(bool isOn)
        {
            musicOn = isOn;
            if(isOn)
            {
                LanriZo.PlayerPrefs.SetInt("music", 1);
                PlayMusic();
            }
            else
            {
                LanriZo.PlayerPrefs.SetInt("music", 0);
                Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
            }
        }

        public static void SetAudio(bool isOn)
        {
            audioOn = isOn;
            if (isOn)
                LanriZo.PlayerPrefs.SetInt("audio", 1);
            else
                LanriZo.PlayerPrefs.SetInt("audio", 0);
        }

        public static void PlayMusic()
        {
            // SetMusic(true) assigns musicOn before calling this, so the check passes on that
            // path.
            if (!musicOn)
                return;

            Microsoft.Xna.Framework.Media.MediaPlayer.Play(Sounds.gameMusic);
            Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;
        }

        public static void PlayAudio(SoundEffect audio)
        {
            if (!audioOn)
                return;

            audio.Play();
        }
    }
}

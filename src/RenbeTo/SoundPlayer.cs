/*
 * Allows each sound to play at most once between calls to the static Update, which clears every
 * player's flag. Every instance joins a static list on creation and stays there. Play returns
 * false when already played since the last Update, otherwise whatever SoundEffect.Play returns.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace RenbeTo
{
    public class SoundPlayer
    {
        private SoundEffect sound;

        private bool playedSound = false;

        private static List<SoundPlayer> sounds = new List<SoundPlayer>();

        public SoundPlayer(SoundEffect sound)
        {
            this.sound = sound;
            sounds.Add(this);
        }

        public bool Play(float volume, float pitch, float pan)
        {
            if (playedSound) return false;

            playedSound = true;
            return sound.Play(volume, pitch, pan);
        }

        public bool Play()
        {
            if (playedSound) return false;

            playedSound = true;
            return sound.Play();
        }

        public static void Update()
        {
            foreach (var s in sounds) s.playedSound = false;
        }
    }
}

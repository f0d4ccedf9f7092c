// Stand-in for XNA Game Studio 3.x, the sound device: written from the game's calls only, it plays
// nothing. The engine and banks throw when their file is missing, as without an audio device; else
// they keep, for tests, the volume set on each category and the cues played.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        internal readonly List<string> PlayedCues = new List<string>();
        readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

        public AudioEngine(string settingsFile)
        {
            StorageContainer.Find(settingsFile);
        }

        public void Update() { }

        public AudioCategory GetCategory(string name)
        {
            AudioCategory category;
            if (!categories.TryGetValue(name, out category)) { categories[name] = category = new AudioCategory(); }
            return category;
        }
    }

    public class AudioCategory
    {
        internal float Volume = 1f;

        public void SetVolume(float volume) { Volume = volume; }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            StorageContainer.Find(nonStreamingWaveBankFilename);
        }
    }

    public class SoundBank
    {
        readonly AudioEngine engine;

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            StorageContainer.Find(filename);
            engine = audioEngine;
        }

        public void PlayCue(string name) { engine.PlayedCues.Add(name); }
    }
}

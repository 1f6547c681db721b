// Plain stand-in for FMOD for Unity (FMODUnity and FMOD.Studio): there is no sound device here, so a
// started event is printed as "fmod: play PATH"; event instances keep their parameters and VCAs their
// volume.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FMODUnity
{
    public struct EventReference
    {
        public string Path;

        public override string ToString() => Path;
    }

    public static class RuntimeManager
    {
        public static void PlayOneShot(EventReference eventReference) => Console.WriteLine("fmod: play " + eventReference.Path);
        public static FMOD.Studio.EventInstance CreateInstance(EventReference eventReference) => new FMOD.Studio.EventInstance(eventReference.Path);
        public static FMOD.Studio.VCA GetVCA(string path) => new FMOD.Studio.VCA(path);
    }
}

namespace FMOD.Studio
{
    public class EventInstance
    {
        private readonly string path;
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public EventInstance(string path) => this.path = path;

        public void start() => FMODUnity.RuntimeManager.PlayOneShot(new FMODUnity.EventReference { Path = path });
        public void setParameterByName(string name, float value) => parameters[name] = value;

        public override string ToString() => path + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}";
    }

    /// <summary>A handle to the mixer's VCA of that path.</summary>
    public struct VCA
    {
        private static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
        private readonly string path;

        public VCA(string path) => this.path = path;

        public void setVolume(float volume) => volumes[path] = volume;
        public void getVolume(out float volume) => volume = volumes.TryGetValue(path, out float v) ? v : 1;

        public override string ToString()
        {
            getVolume(out float volume);
            return path + " " + volume;
        }
    }
}

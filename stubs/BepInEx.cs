// Stand-in for BepInEx, the plug-in loader: plug-in base class, attributes, console logging, config entries and the loaded plug-ins list.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// GUID and Version are dropped here; BepInEx keeps all three as the plug-in's metadata.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.Name = Name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency) { }
    }

    public class PluginInfo { }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
        }

        protected ManualLogSource Logger { get; }

        public ConfigFile Config { get; } = new ConfigFile();
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        /// <summary>GUID of each loaded plug-in; the host fills it.</summary>
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName) { this.sourceName = sourceName; }

        public void LogWarning(object data) { Console.WriteLine("[Warning:" + sourceName + "] " + data); }

        public void LogError(object data) { Console.WriteLine("[Error:" + sourceName + "] " + data); }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly Dictionary<string, object> entries = new Dictionary<string, object>();

        /// <summary>
        /// Entries live only in memory and the description is ignored, unlike BepInEx, whose
        /// ConfigFile is backed by a .cfg file on disk.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            string path = section + "." + key;
            if (!entries.TryGetValue(path, out object entry))
                entries[path] = entry = new ConfigEntry<T> { Value = defaultValue };
            return (ConfigEntry<T>)entry;
        }
    }

    public class ConfigEntry<T>
    {
        private T value;

        public event EventHandler SettingChanged;

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                SettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

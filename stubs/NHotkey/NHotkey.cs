// A plain stand-in for the NuGet packages NHotkey and NHotkey.WindowsForms, which are not served
// here. System-wide key registration has no package for this host, so this only keeps the
// registrations by name; no key press outside the program reaches a handler (see README).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NHotkey
{
    public class HotkeyEventArgs : EventArgs
    {
        public HotkeyEventArgs(string name) => Name = name;
        public string Name { get; }
        public bool Handled { get; set; }
    }

    public class HotkeyAlreadyRegisteredException : Exception
    {
        public HotkeyAlreadyRegisteredException(string name) : base($"Hotkey {name} is already registered.") { }
    }
}

namespace NHotkey.WindowsForms
{
    public class HotkeyManager
    {
        public static HotkeyManager Current { get; } = new();

        private readonly Dictionary<string, (Keys Keys, EventHandler<HotkeyEventArgs> Handler)> _hotkeys = new();

        /// <summary>Registered keys by name; a key combination can belong to one name only.</summary>
        public IReadOnlyDictionary<string, (Keys Keys, EventHandler<HotkeyEventArgs> Handler)> Hotkeys => _hotkeys;

        public void AddOrReplace(string name, Keys keys, bool noRepeat, EventHandler<HotkeyEventArgs> handler)
        {
            foreach (var entry in _hotkeys)
                if (entry.Key != name && entry.Value.Keys == keys)
                    throw new HotkeyAlreadyRegisteredException(name);
            _hotkeys[name] = (keys, handler);
        }

        public void Remove(string name) => _hotkeys.Remove(name);
    }
}

using System;
using System.Windows.Forms;
using NHotkey;
using NHotkey.WindowsForms;

namespace Bramevel.UrzHotkey;

//Hotkeys and ZalroRos use this
//It's necessary because we can't bind to NHotkey.Hotkey's Key and Modifier properties
public class Hotkey
{
    public int? ProgramActionId { get; set; }
    public Guid? UserCommandId { get; set; }
    public string Name { get; set; } = null!;
    public Keys LocalKeys { get; set; }
    public Keys GlobalKeys { get; set; }
    /// <summary>
    /// Json.NET calls ShouldSerialize methods by naming convention. Unset ids and Keys.None are
    /// left out of the file and read back as null or None.
    /// </summary>
    public bool ShouldSerializeProgramActionId() => ProgramActionId != null;
    public bool ShouldSerializeUserCommandId() => UserCommandId != null;
    public bool ShouldSerializeLocalKeys() => LocalKeys != Keys.None;
    public bool ShouldSerializeGlobalKeys() => GlobalKeys != Keys.None;
}

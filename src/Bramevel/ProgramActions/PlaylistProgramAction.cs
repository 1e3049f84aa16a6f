/*
 * Wraps an action taking a playlist output as a named program action, offering a playlist picker
 * widget, optionally one with a current-playlist choice.
 */
using System;
using System.Threading.Tasks;
using Bramevel.Controls.SettingsModule.ActionDataInputControls;
using Bramevel.Types;
using Bramevel.ZalroRo.Settings;

namespace Bramevel.ProgramActions
{
    public class PlaylistProgramAction : IProgramAction
    {
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        private readonly Action<PlaylistOutput> _action;
        private readonly bool _enableCurrentPlaylistOption;

        public PlaylistProgramAction(string name, string displayName, Action<PlaylistOutput> action, bool enableCurrentPlaylistOption = false)
        {
            Name = name;
            DisplayName = displayName;
            _action = action;
            _enableCurrentPlaylistOption = enableCurrentPlaylistOption;
        }

        /// <summary>
        /// The widget type depends only on the flag given to the constructor.
        /// </summary>
        public DataInputWidget GetWidget()
        {
            return _enableCurrentPlaylistOption
                ? new PlaylistInputWithCurrent()
                : new PlaylistInput();
        }

        /// <summary>
        /// Values that are not a PlaylistOutput are ignored; a match is passed to the action on a
        /// thread-pool task.
        /// </summary>
        public async Task Run(object value)
        {
            if (value is PlaylistOutput playlist)
                await Task.Run(() =>
                {
                    _action.Invoke(playlist);
                }).ConfigureAwait(false);
        }
    }
}

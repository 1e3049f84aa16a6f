/*
 * Wraps a parameterless action as a named program action that needs no input value.
 */
using System;
using System.Threading.Tasks;
using Bramevel.ZalroRo.Settings;

namespace Bramevel.ProgramActions
{
    public class ProgramAction : IProgramAction
    {
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        private readonly Action _action;

        public ProgramAction(string name, string displayName, Action action)
        {
            Name = name;
            DisplayName = displayName;
            _action = action;
        }

        /// <summary>
        /// Returns no widget, since the action takes no value.
        /// </summary>
        public DataInputWidget GetWidget()
        {
            return null;
        }

        /// <summary>
        /// The value is ignored; the action always runs on a thread-pool task.
        /// </summary>
        public async Task Run(object value)
        {
            await Task.Run(() =>
            {
                _action.Invoke();
            }).ConfigureAwait(false);
        }
    }
}

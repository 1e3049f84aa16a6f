/*
 * Wraps an action taking an integer as a named program action whose value is entered through an
 * integer input widget.
 */
using System;
using System.Threading.Tasks;
using Bramevel.ZalroRo.Settings;
using Bramevel.ZalroRo.Settings.ActionDataInputControls;

namespace Bramevel.ProgramActions
{
    public class IntegerProgramAction : IProgramAction
    {
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        private readonly Action<int> _action;

        public IntegerProgramAction(string name, string displayName, Action<int> action)
        {
            Name = name;
            DisplayName = displayName;
            _action = action;
        }

        public DataInputWidget GetWidget()
        {
            return new IntegerInput();
        }

        /// <summary>
        /// Anything other than a boxed int is ignored; otherwise the action runs on a thread-pool
        /// task.
        /// </summary>
        public async Task Run(object value)
        {
            if (value is int i)
                await Task.Run(() =>
                {
                    _action.Invoke(i);
                }).ConfigureAwait(false);
        }
    }
}

/*
 * Keeps a registry of ProgramActions and runs them either by name or as the ordered actions of a
 * UserCommand. A command needs PopulateCommandActions before it runs, so that each of its
 * UserActions points at the registered ProgramAction with the same Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;

namespace ZalroRo {
    public class CommandHandler {
        /// <summary>
        /// ProgramAction does not override equality, so this set only rejects the same instance
        /// twice. Two actions with one name can both be stored, and name lookups then take
        /// whichever comes first.
        /// </summary>
        public readonly HashSet<ProgramAction> ProgramActions = new HashSet<ProgramAction>();

        public IEnumerable<UserCommand> UserCommands;

        public void Add(string name, string displayName, Action<object> action) {
            ProgramActions.Add(new ProgramAction(name, displayName, action));
        }

        public void Add(string name,
                        string displayName,
                        Action<object> action,
                        System.Type type,
                        object dataSource = null
        ) {
            ProgramActions.Add(new ProgramAction(name, displayName, action, type, dataSource));
        }

        public void Add(ProgramAction programAction) { ProgramActions.Add(programAction); }

        public void PopulateCommandActions(UserCommand command) {
            command.Actions.ForEach(userAction =>
                                    {
                                        // First throws when no registered action has the user
                                        // action's name. Each match replaces the Action that the
                                        // UserAction held before.
                                        userAction.Action = ProgramActions.First(programAction =>
                                                                                     programAction.Name ==
                                                                                     userAction.Name
                                        );
                                    }
            );
        }

        /// <summary>
        /// Being async void, this cannot be awaited by callers. An unknown name is ignored.
        /// </summary>
        public async void Execute(string name) {
            var action = ProgramActions.FirstOrDefault(x => x.Name == name);
            // Runs with a null value, and Run(object) does not check Condition.
            if (action != null)
                await action.Run(null);
        }

        /// <summary>
        /// UserCommands must be assigned before this overload is called.
        /// </summary>
        public async void Execute(Guid guid) {
            // An unknown id does nothing, as an unknown name does above.
            var command = UserCommands.FirstOrDefault(x => x.Id == guid);
            if (command != null)
                Execute(command);
        }

        public async void Execute(UserCommand command) {
            // Each action is awaited before the next starts, so they run one at a time in list
            // order. Each one receives its own stored Value.
            foreach (var userAction in command.Actions) await userAction.Run();
        }
    }
}

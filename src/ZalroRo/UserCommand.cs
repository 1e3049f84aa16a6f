/*
 * A user-defined command: a name, a Guid id, an ordered list of UserActions, local and global
 * hotkeys and a quick-access flag. Its reactive properties are what the settings editors bind to.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using QuaroNix;

namespace ZalroRo {
    public class UserCommand : ReactiveObject {
        [DataMember] [Reactive] public string Name { get; set; }
        /// <summary>
        /// Every new instance gets a fresh Guid. CommandHandler.Execute(Guid) finds commands by
        /// this id.
        /// </summary>
        [DataMember] public Guid Id { get; set; } = Guid.NewGuid();

        [DataMember] public RxList<UserAction> Actions { get; set; } = new RxList<UserAction>();

        [DataMember] [Reactive] public Keys LocalHotkey { get; set; }

        [DataMember] [Reactive] public Keys GlobalHotkey { get; set; }

        [DataMember] [Reactive] public bool ShowInQuickAccess { get; set; }

        /// <summary>
        /// Copies the action's Name into the UserAction so that PopulateCommandActions can match it
        /// later. Value stays null.
        /// </summary>
        public void Add(ProgramAction action) => Actions.Add(new UserAction { Name = action.Name, Action = action });

        public void Add(ProgramAction action, object value) => Actions.Add(new UserAction {
                                                                                              Name   = action.Name,
                                                                                              Action = action,
                                                                                              Value  = value
                                                                                          }
        );
    }
}

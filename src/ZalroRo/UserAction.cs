/*
 * Pairs a ProgramAction with the value to pass it. Only Name and Value carry DataMember, so Action
 * has to be looked up by Name again.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace ZalroRo {
    public class UserAction : ReactiveObject {
        [DataMember] [Reactive] public string Name { get; set; }

        [Reactive] public ProgramAction Action { get; set; }

        [DataMember] [Reactive] public object Value { get; set; }

        /// <summary>
        /// Unlike ProgramAction.Run(), this skips Condition.
        /// </summary>
        public async Task Run() { await Task.Run(() => { Action.Action(Value); }).ConfigureAwait(false); }

        public bool ShouldSerializeValue() { return Value != null; }
    }
}

/*
 * A serializable category with its own Guid, a name that raises change notifications, and an
 * output kept both as an object and as its Guid. Its 1-based position and its label come from the
 * list it is in.
 */
using Bramevel.Types;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Bramevel
{
    public class Category : ReactiveObject
    {
        [DataMember]
        public Guid Id { get; set; } = Guid.NewGuid();

        private IOutput _output;

        [DataMember, Reactive]
        public string Name { get; set; }

        [DataMember, DisplayName("Output")]
        public Guid OutputId { get; set; } = Guid.Empty;
        public IOutput Output
        {
            get => _output;
            set
            {
                // Assigning null leaves OutputId unchanged, so the saved Guid remains after the
                // object is cleared.
                _output = value;
                if (_output != null)
                    OutputId = _output.Id;
            }
        }

        public ObservableCollection<Category> ParentList { get; set; }
        /// <summary>
        /// ParentList must be set before Index or DisplayMember is read; a category at position 0
        /// shows as "1 - Name".
        /// </summary>
        public int Index => ParentList.IndexOf(this) + 1;

        public string DisplayMember => $"{Index} - {Name}";
    }
}

/*
 * Tag with a Guid identity, created for each new instance, plus a name and colour whose changes
 * ReactiveUI can observe.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Bramevel.Types
{
    public class Tag : ReactiveObject
    {
        [DataMember]
        public Guid Id { get; set; } = Guid.NewGuid();

        [DataMember]
        [Reactive]
        public string Name { get; set; }

        [DataMember]
        [Reactive]
        public Color Color { get; set; }
    }
}

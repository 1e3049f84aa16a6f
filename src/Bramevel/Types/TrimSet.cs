/*
 * Optional in and out points for trimming a clip; both raise change notifications through
 * ReactiveUI.
 */
using System;
using System.Runtime.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Bramevel.Types
{
    public class TrimSet : ReactiveObject
    {
        private TimeSpan? _inPoint;
        private TimeSpan? _outPoint;

        [DataMember]
        [Reactive]
        public TimeSpan? InPoint
        {
            get => _inPoint;
            set => this.RaiseAndSetIfChanged(ref _inPoint, value);
        }

        [DataMember]
        [Reactive]
        public TimeSpan? OutPoint
        {
            get => _outPoint;
            set => this.RaiseAndSetIfChanged(ref _outPoint, value);
        }

        public bool HasTrim()
        {
            // && binds before ||, so a trim exists when InPoint is set and non-zero, or OutPoint
            // is set at all; InPoint zero with OutPoint null gives false.
            return InPoint != null && InPoint != TimeSpan.Zero || OutPoint != null;
        }
    }
}

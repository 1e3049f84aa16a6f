// A small stand-in for ReactiveUI.Fody, which is not served here.
// The weaver in Weaver/ turns the setter of each auto-property marked [Reactive]
// into a call to RaiseAndSetIfChanged, as ReactiveUI.Fody does.
using System;

namespace ReactiveUI.Fody.Helpers
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}

/*
 * Pairs a saved input path with an optional category id; DisplayMember gives the path, or an empty
 * string when it is null.
 */
using ReactiveUI;
using System;
using System.Runtime.Serialization;

namespace Bramevel
{
    public class InputPath : ReactiveObject
    {
        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public Guid? CategoryId { get; set; }

        public string DisplayMember
        {
            get { return Path ?? ""; }
        }
    }
}

/*
 * Holds a filter's text, an optional FilterType and two lists of pad names. Each constructor fills
 * a different subset of these fields. A list that is not passed in stays a new empty list.
 */
using System.Collections.Generic;

namespace DraneNex {
    public class FilterEntry {
        public FilterType Type;
        public string     FilterText { get; set; }

        public List<string> InputPads  = new List<string>();
        public List<string> OutputPads = new List<string>();

        public FilterEntry(string filterText) { FilterText = filterText; }

        public FilterEntry(string filterText, FilterType type)
            => (FilterText, Type) = (filterText, type);

        public FilterEntry(string filter, List<string> outputPads)
            => (FilterText, OutputPads) = (filter, outputPads);

        public FilterEntry(string filter, List<string> inputPads, List<string> outputPads)
            => (FilterText, InputPads, OutputPads) =
                (filter, inputPads, outputPads);
    }
}

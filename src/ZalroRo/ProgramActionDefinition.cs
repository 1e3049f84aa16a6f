/*
 * Holds an id and a display name, both settable only inside the class.
 */
namespace ZalroRo {
    public class ProgramActionDefinition {
        public int    Id          { get; private set; }
        public string DisplayName { get; private set; }
    }
}

/*
 * Creates a UserCommandEntry row for each UserCommand shown in a list panel.
 */
using Bramevel.Components;

using QuaroNix;

namespace ZalroRo.Settings
{
    public class UserCommandEntryFactory : IReactiveListPanelItemFactory<UserCommand>
    {
        public ReactiveListPanelCompositeItem<UserCommand> Create(UserCommand item)
        {
            return new UserCommandEntry(item);
        }
    }
}

/*
 * Creates UserCommandSelectorEntry rows, offering another kind of row for UserCommand lists.
 */
using QuaroNix;
using Bramevel.Controls;

namespace ZalroRo.Settings
{
    public class UserCommandSelectorEntryFactory : IReactiveListPanelItemFactory<UserCommand>
    {
        public ReactiveListPanelCompositeItem<UserCommand> Create(UserCommand item)
        {
            return new UserCommandSelectorEntry(item);
        }
    }
}

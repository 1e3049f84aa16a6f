/*
 * Creates a UserActionEntry row for each UserAction shown in a list panel.
 */
using Bramevel.GlobalStatic;
using QuaroNix;

namespace ZalroRo.Settings
{
    public class UserActionEntryFactory : IReactiveListPanelItemFactory<UserAction>
    {
        public ReactiveListPanelCompositeItem<UserAction> Create(UserAction item)
        {
            return new UserActionEntry(item);
        }
    }
}

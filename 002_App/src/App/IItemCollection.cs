/*
 * Declares an indexed, titled collection of items. Items can be read one at a time, all together
 * or only the visible ones, and can be removed by index or cleared.
 */
namespace App
{
    public interface IItemCollection
    {
        int Count { get; }
        CollectionItem GetItem(int index);
        string Title { get; }
        bool IsReadOnly { get; }
        CollectionItem[] GetAllItems();
        CollectionItem[] GetVisibleItems();
        string GetItemName(int index);
        string GetDescription();
        void RemoveAt(int index);
        void ClearItems();
    }
}

/*
 * Holds at most nine categories, tracks which one is active and publishes each activation through
 * ActiveCategoryChanged. Next/previous lookups match on each category's Index value rather than
 * its position in the list, and wrap to the first or last entry when no neighbour exists. The
 * parameterless lookups and SetNextActive/SetPreviousActive start from ActiveCategory, so
 * SetActive must have been called first.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using QuaroNix;

namespace Bramevel.Types
{
    public class CategoryList : RxList<Category>
    {
        public Category ActiveCategory { get; private set; }
        public readonly Subject<Category> ActiveCategoryChanged = new Subject<Category>();

        public const int MaxCount = 9;

        public CategoryList(System.Collections.Generic.IEnumerable<Category>? collection = null) : base(collection)
        {
        }

        public new void Add(Category category)
        {
            // Extra categories are dropped silently: a tenth Add returns without adding or telling
            // the caller.
            if (Count >= MaxCount) return;

            // Each added category gets a back-reference to this list before it joins the
            // collection.
            category.ParentList = this;
            base.Add(category);
        }

        public void SetActive(Category category)
        {
            // A null category leaves the current active category unchanged and publishes nothing.
            if (category == null)
                return;

            ActiveCategory = category;
            ActiveCategoryChanged.OnNext(category);
        }

        /// <summary>
        /// Get the next category or the first.
        /// </summary>
        public Category GetNextCategory(int index)
        {
            // With indexes 1, 2 and 3, passing 3 finds no index 4 and returns the first category;
            // the list must hold at least one category.
            return this.FirstOrDefault(x => x.Index == index + 1) ?? this.First();
        }

        public Category GetNextCategory()
        {
            return GetNextCategory(ActiveCategory.Index);
        }

        /// <summary>
        /// Get the previous category or the last.
        /// </summary>
        public Category GetPreviousCategory(int index)
        {
            // Passing 1 finds no index 0 and wraps to the last category.
            return this.FirstOrDefault(x => x.Index == index - 1) ?? this.Last();
        }

        public Category GetPreviousCategory()
        {
            return GetPreviousCategory(ActiveCategory.Index);
        }

        public void SetNextActive()
        {
            SetActive(GetNextCategory());
        }

        public void SetPreviousActive()
        {
            SetActive(GetPreviousCategory());
        }
    }
}

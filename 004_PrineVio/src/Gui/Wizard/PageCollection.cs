using System;
using System.Collections;

namespace Gui.Wizard
{
	/// <summary>
	/// Represents an strongly typed collection of <see cref="WizardPage" /> objects.
	/// </summary>
    public class PageCollection : System.Collections.CollectionBase
    {
        private Wizard vParent;

        public PageCollection(Wizard parent)
        {
            vParent = parent;
        }
        public Wizard Parent
        {
            get { return vParent; }
        }
        /// <summary>
        /// Assigning through the indexer goes through OnSet, not OnInsert, so the current page
        /// index is left as it was.
        /// </summary>
        public WizardPage this[int index]
        {
            get { return (WizardPage)List[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Every add or insert makes the new page current, so after AddRange the last page of the
        /// array is current.
        /// </summary>
        public int Add(WizardPage value)
        {		// Functions that add or remove cause OnInsert/OnRemove.
            int index = List.Add(value);
            return index;
        }
        public void AddRange(WizardPage[] pages)
        {
            foreach (WizardPage page in pages)
                this.Add(page);
        }
        public int IndexOf(WizardPage value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, WizardPage value)
        {
            List.Insert(index, value);
        }
        public void Remove(WizardPage value)
        {
            List.Remove(value);
        }
        public bool Contains(WizardPage value)
        {
            return (List.Contains(value));
        }
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);
            vParent.PageIndex = index;
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);
            // Only removal of the current page moves the index. With pages 0, 1 and 2 and page 2
            // current, removing it leaves two pages, so page 1 becomes current. Removing the only
            // page sets -1.
            if (vParent.PageIndex == index)
            {
                if (index < InnerList.Count)
                {
                    //The current page is removed, set the next page as current.
                    vParent.PageIndex = index;
                }
                else {
                    //The page is the last one set the previous one as current.
                    vParent.PageIndex = InnerList.Count - 1;
                }
            }
        }

       
    }
}

/*
 * Holds the child elements of one owning element and keeps each child's Parent link in step with
 * membership. Add and Insert set the child's Parent to the owner given to the constructor. Remove
 * and RemoveAt clear it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SPObjects
{
    public class SP_ListElement
    {
        public List<classSweepAndPrune_Element> lst = new List<classSweepAndPrune_Element>();
        /// <summary>
        /// The owner whose children this list holds. It is copied into each added child's Parent.
        /// </summary>
        classSweepAndPrune_Element Parent = null;
        public SP_ListElement(ref classSweepAndPrune_Element Parent)
        {
            this.Parent = Parent;
        }
        public void Add(ref classSweepAndPrune_Element cEle)
        {
            lst.Add(cEle);
            cEle.Parent = Parent;
        }
        public void Remove(ref classSweepAndPrune_Element cEle)
        {
            // The child's Parent is cleared whether or not it was found in the list.
            lst.Remove(cEle);
            cEle.Parent = null;
        }
        public void RemoveAt(int index)
        {
            // An out-of-range index does nothing and throws nothing.
            if (index >= 0 && index < lst.Count)
            {
                lst[index].Parent = null;
                lst.RemoveAt(index);
            }
        }
        /// <summary>
        /// Inserting at an index equal to Count (the end) is ignored.
        /// </summary>
        public void Insert(int index, ref classSweepAndPrune_Element cEle)
        {
            if (index >= 0 && index < lst.Count)
            {
                lst.Insert(index, cEle);
                cEle.Parent = Parent;
            }
        }
        public bool Contains(ref classSweepAndPrune_Element cEle)
        {
            return lst.Contains(cEle);
        }
        public int Count { get { return lst.Count; } }
    }
}

/*
 * Holds ScriptAction values in insertion order in a non-generic ArrayList and supports appending,
 * removing from the end, clearing and enumeration.
 */
using System;
using System.Collections;

// Work around https://github.com/Microsoft/visualfsharp/issues/1403
using ScriptActionsCollection = System.Collections.ArrayList;

namespace Tekla.Technology.Akit
{
    internal class ScriptActionsList : IEnumerable
    {
        private ScriptActionsCollection actions;

        public ScriptActionsList()
        {
            this.actions = new ScriptActionsCollection();
        }

        /// <summary>
        /// The struct is boxed on insertion, and the returned value is its index in the list.
        /// </summary>
        public int Add(ScriptAction action)
        {
            return this.actions.Add(action);
        }

        public void AddRange(ICollection actions)
        {
            this.actions.AddRange(actions);
        }

        public void RemoveLast(int num)
        {
            if (num <= 0 && this.actions.Count < num)
            {
                throw new ArgumentOutOfRangeException("num");
            }

            // Removes the final num entries starting at Count - num; with five actions and num 2,
            // indices 3 and 4 are removed.
            this.actions.RemoveRange(this.actions.Count - num, num);
        }

        public int Count
        {
            get { return this.actions.Count; }
        }

        public void Clear()
        {
            this.actions.Clear();
        }

        #region IEnumerable Members

        /// <summary>
        /// Items come back as boxed ScriptAction objects, so callers must cast them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.actions.GetEnumerator();
        }

        #endregion IEnumerable Members
    }
}

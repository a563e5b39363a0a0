using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Windows.Forms;   // DataGridView
using System.Threading; //used for multithreading

namespace Gartelix
{
    /// <summary>
    /// This class allows the client to to instantiate an instance of a list which can display it's contents in a variety of different ways. This concept expands only the data-aware
    /// windows controls, and anyone can make new and interesting controls that can act as views to the window.
    /// </summary>
    /// <typeparam name="T">The object type of the list</typeparam>
    class DataAwareList<T>
    {
        /// <summary>
        /// Used for multithreaded access
        /// </summary>
        /// <param name="cntrl_this">This window control</param>
        /// <param name="t_object">object to add</param>
        private delegate void ActionDelegate(Control cntrl_this, T t_object);  //used for multithreading - generalized ActionDelegate and TriggerDelegate
        /// <summary>
        /// Used by the indexer setter so Modify_MT can re-enter itself on the UI thread with the
        /// target index.
        /// </summary>
        private delegate void IndexedActionDelegate(Control cntrl_this, T t_object, int s32_index);
        /// <summary>
        /// Used for multithreaded access
        /// </summary>
        /// <param name="cntrl_this">This window control</param>
        private delegate void TriggerDelegate(Control cntrl_this);              //used for multithreading
        /// <summary>
        /// Single backing store for every view; CreateUI binds the grid straight to it, so every
        /// change made here shows in the grid.
        /// </summary>
        private BindingList<T> blst_dataList;                                   //The list that holds all the items
        /// <summary>
        /// Stays null until CreateUI succeeds; while null, Add, Remove and Clear touch the list
        /// directly, and once set they go through the control's thread.
        /// </summary>
        private Control cntrl_uiObject;                                         //A reference to the UI object that represents this list

        /// <summary>
        /// Primary constructor for the DataAwareList for type T
        /// </summary>
        public DataAwareList()
        {
            // Leaves the list empty with no view, so writes go straight to the list until a UI is
            // created.
            SetDefaults();
        }

        /// <summary>
        /// Performed after the list has been instantiated, this will dictate what type of UI window to create to represent the list when the client wants it
        /// The current implementation only has 1 visual type (DataGridView) but there is no limitation to the creation of such things
        /// </summary>
        /// <param name="str_type">The string name of the UI object desired, currently only "DataGridView" has been implemented</param>
        /// <returns>True upon success or false upon failure</returns>
        public bool CreateUI(string str_type)
        {
            // Only the exact, case-sensitive text "DataGridView" builds a view; any other string
            // returns false and leaves the list with no UI.
            switch (str_type)
            {
                case "DataGridView":
                    // instantiate a new data gridview object
                    DataGridView dgv_gridView = new DataGridView();
                    // set databinding and event-handling information in order to make this dynamic
                    dgv_gridView.DataSource = blst_dataList;                            // (makes this a dyanmic list not a list that gets instantiated and then doesn't connect to the control)
                    // Without this the grid shows an empty new-row line that the user could fill
                    // in.
                    dgv_gridView.AllowUserToAddRows = false;                            // (prevents the user from modifying our list!)
                    dgv_gridView.Dock = DockStyle.Fill;                                 // (sets the data grid view window to fill as much of the window as possible
                    dgv_gridView.AutoSize = true;                                       // (turns on autosizing for the grid view)
                    // Columns are resized every time rows are added, so new content stays visible
                    // without the user widening columns.
                    dgv_gridView.RowsAdded += new DataGridViewRowsAddedEventHandler(RowAdded); // (add a row event handler for the actual grid view)
                    // From here on, every change is marshalled to the thread that owns this grid.
                    cntrl_uiObject = dgv_gridView;                                      // (set this as a reference for later use)
                    break;

                default:
                    //not handled yet
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Throws when CreateUI has not been called or did not recognise its type string.
        /// </summary>
        public Control GetUI()
        {
            if (cntrl_uiObject == null)
            {
                throw new Exception("Why the hell is this object now null?");
            }

            return cntrl_uiObject;
        }

        /// <summary>
        /// Add an item to the Data Aware List
        /// </summary>
        /// <param name="t_item">The item to be added - must be of the original type T</param>
        /// <returns>True on success or false on failure</returns>
        public bool Add(T t_item)
        {
            // A null item is refused with false and never reaches the list or the grid.
            if (t_item == null)
            {
                return false;
            }

            // Before a view exists, nothing is bound to the list, so adding on the calling thread
            // needs no marshalling.
            if (cntrl_uiObject == null)
            {
                blst_dataList.Add(t_item);
            }
            else
            {
                // Once bound, the BindingList raises change events that the grid handles, so the
                // add must run on the grid's thread.
                Add_MT(cntrl_uiObject, t_item);
            }

            return true;
        }

        /// <summary>
        /// Remove an item from the Data Aware List
        /// </summary>
        /// <param name="t_item">The item to be added - must be of the original type T</param>
        /// <returns>True on success or false on failure</returns>
        public bool Remove(T t_item)
        {
            // Returns true for any non-null item, even when the item was not in the list.
            if (t_item == null)
            {
                return false;
            }

            // Same split as Add: direct removal only while no grid is bound.
            if (cntrl_uiObject == null)
            {
                blst_dataList.Remove(t_item);
            }
            else
            {
                Remove_MT(cntrl_uiObject, t_item);
            }

            return true;
        }

        /// <summary>
        /// Clear the list of all elements
        /// </summary>
        public void Clear()
        {
            // Clear has no null case and always succeeds; the bound case runs on the grid's
            // thread.
            if (cntrl_uiObject == null)
            {
                blst_dataList.Clear();
            }
            else
            {
                Clear_MT(cntrl_uiObject);
            }
        }

        /// <summary>
        /// Exposes the count member of the BindingList class
        /// </summary>
        public int Count { get { return blst_dataList.Count; } }

        /// <summary>
        /// Exposes the indexer to the BindingList class (this allows the class to support foreach loops by the client)
        /// </summary>
        /// <param name="index">Positive integer index into the list</param>
        /// <returns></returns>
        public T this[int index]
        {
            // The lock covers only this read; Add, Remove and Clear do not take it, so it does not
            // stop them from running alongside.
            get                     //get the element
            {
                /* used within locks to handle get/set issues */
                lock (blst_dataList)
                {
                    return blst_dataList[index];
                }

            }
            // With no UI object, Modify_MT returns at once and the assignment is silently dropped.
            set                     //modify the element
            {
                /* Used only for multitheading now, nothing is modified while no UI object exists */
                Modify_MT(cntrl_uiObject, value, index);
            }
        }

        /// <summary>
        /// Perform default settings
        /// </summary>
        private void SetDefaults()
        {
            // A fresh empty BindingList; it is never replaced later, which keeps the grid's
            // DataSource valid.
            blst_dataList = new BindingList<T>();
            cntrl_uiObject = null;
        }

        /// <summary>
        /// Event handler for Row Added in default DataGridView, resizes the columns to fit the content
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void RowAdded(Object sender, DataGridViewRowsAddedEventArgs e)
        {
            // The cast holds because this handler is attached only to the DataGridView built in
            // CreateUI.
            DataGridView dgv = (DataGridView)sender;
            dgv.AutoResizeColumns();
        }

        /// <summary>
        /// Multi-Threading support only for now, expand here for local thread support if such is desired
        /// </summary>
        /// <param name="cntrl_this">The parent window object of this list</param>
        /// <param name="t_object">The new object to add to the internal list</param>
        private void Add_MT(Control cntrl_this, T t_object)
        {
            // A null control ends the call without changing the list.
            if (cntrl_this == null)     //sanity check otherwise we predispose ourselves to a race conditions, which could be hard to trace!
            {
                return;
            }

            // Invoke blocks the worker until the UI thread has run the add, so the item is in the
            // list when Add returns.
            if (cntrl_this.InvokeRequired)
            {
                // cross thread invoke if neccesary
                ActionDelegate al = Add_MT;
                // Calls back into this method on the UI thread, where InvokeRequired is false and
                // the else branch does the work.
                cntrl_this.Invoke(al, new object[] { cntrl_this, t_object });
            }
            else
            {
                // cross thread invoke unneccesary
                blst_dataList.Add(t_object);
            }
        }

        /// <summary>
        /// Multi-threading support only for now, expand here for local thread support if such is desired
        /// </summary>
        /// <param name="cntrl_this">The parent window object of this list</param>
        /// <param name="t_object">The object to be modified (really modified if index is valid and such returns)</param>
        /// <param name="s32_index">The index within the list to where the new data should be set</param>
        private void Modify_MT(Control cntrl_this, T t_object, int s32_index)
        {
            // Reached with null whenever the indexer is set before CreateUI, so the value is
            // discarded.
            if (cntrl_this == null)     //sanity check otherwise we predispose ourselves to a race conditions, which could be hard to trace!
            {
                return;
            }

            if (cntrl_this.InvokeRequired)
            {
                // cross thread invoke if neccesary
                IndexedActionDelegate al = Modify_MT;
                // The index is carried through the re-entry; an index out of range throws on the
                // UI thread and reaches the caller through Invoke.
                cntrl_this.Invoke(al, new object[] { cntrl_this, t_object, s32_index });
            }
            else
            {
                // cross thread invoke unneccesary
                blst_dataList[s32_index] = t_object;
            }
        }

        /// <summary>
        /// Multithreading support only for now, expand here for local thread support if such is desired
        /// </summary>
        /// <param name="cntrl_this">The parent window object of this list</param>
        /// <param name="t_object">The object to remove from this list</param>
        private void Remove_MT(Control cntrl_this, T t_object)
        {
            // A null control ends the call without changing the list.
            if (cntrl_this == null)     //sanity check otherwise we predispose ourselves to a race conditions, which could be hard to trace!
            {
                return;
            }

            // Removal is marshalled for the same reason as adding: the grid reacts to the list's
            // change events.
            if (cntrl_this.InvokeRequired)
            {
                // cross thread invoke if neccesary
                ActionDelegate al = Remove_MT;
                cntrl_this.Invoke(al, new object[] { cntrl_this, t_object });
            }
            else
            {
                // cross thread invoke unneccesary
                blst_dataList.Remove(t_object);
            }
        }

        /// <summary>
        /// Multithreading support only for now, expand here for local thread support if such is desired
        /// </summary>
        /// <param name="cntrl_this">The parent window object of this list</param>
        private void Clear_MT(Control cntrl_this)
        {
            // A null control ends the call without changing the list.
            if (cntrl_this == null)     //sanity check otherwise we predispose ourselves to a race conditions, which could be hard to trace!
            {
                return;
            }

            // Clear resets the bound grid, so it too must run on the UI thread.
            if (cntrl_this.InvokeRequired)
            {
                // cross thread invoke if neccesary
                TriggerDelegate al = Clear_MT;
                // Re-enters Clear_MT on the UI thread, where the else branch empties the list.
                cntrl_this.Invoke(al, new object[] { cntrl_this });
            }
            else
            {
                // cross thread invoke unneccesary
                blst_dataList.Clear();
            }
        }
    }
}

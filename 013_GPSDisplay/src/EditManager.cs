/*
 * Keeps a linear undo/redo history of states with a cursor index, where -1 means empty. AddState
 * drops every state after the cursor before appending, so a new edit discards the redo branch.
 * Undo and Redo move the cursor and return the state there, throwing when nothing remains; the
 * first state is a baseline that cannot be undone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GPSDisplay
{
    public class EditManager<T>
    {

        List<T> stateBuffer;
        int currentState;

        public EditManager()
        {
            this.stateBuffer = new List<T>();
            currentState = -1;
        }

        public void AddState(T state)
        {
            // The cursor normally sits below Count, so this runs on each add. Example: states
            // A,B,C, cursor 2, Undo to 1, then adding D removes C and leaves A,B,D with cursor 2.
            // At the top it removes zero items.
            if (this.currentState != this.stateBuffer.Count)
            {
                //remove the states til this point.
                stateBuffer.RemoveRange(this.currentState + 1, stateBuffer.Count - this.currentState - 1);
            }

            this.currentState++;
            this.stateBuffer.Add(state);
        }

        public void Clear()
        {
            this.stateBuffer.Clear();
            this.currentState = -1;
        }

        public T Redo()
        {
            // The cursor advances first and is pulled back to the last index if it ran past the
            // end.
            this.currentState++;
            if (this.currentState >= this.stateBuffer.Count)
            {
                this.currentState = this.stateBuffer.Count - 1;
                throw new ArgumentException("No state left to Redo to");

            }
            return this.stateBuffer[this.currentState];
        }

        public bool CanRedo()
        {
            return (this.currentState + 1 < this.stateBuffer.Count);
        }

        public bool CanUndo()
        {
            // Index 0 counts as the baseline, so a single stored state cannot be undone.
            return (this.stateBuffer.Count > 0 && this.currentState > 0);
        }

        public T Undo()
        {
            if (this.stateBuffer.Count == 0)
            {
                throw new ArgumentException("No state left to Redo to.");
            }
            // Refusing at index 0 keeps the cursor from going below zero.
            if (this.currentState == 0)
            {
                throw new ArgumentException("No state left to Redo to.");
            }
            this.currentState--;
            if (this.currentState < 0)
            {
                this.currentState = this.stateBuffer.Count;
                return default(T);
            }
            return this.stateBuffer[this.currentState];
        }
    }
}

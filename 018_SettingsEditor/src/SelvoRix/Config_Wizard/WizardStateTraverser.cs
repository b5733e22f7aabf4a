/*
 * Walks wizard pages forward and back using two stacks. The current page is the top of stack, and
 * pages still to visit lie below it, with the first in order nearest the top. Going forward moves
 * the current page onto history and pushes the pages it returns from GetNextWizardControls. Going
 * back pops exactly that many pages again, so each page must return the same number of follow-up
 * controls both times, and steps must be undone in reverse order.
 */
using System.Collections.Generic;

namespace SelvoRix.Config_Wizard
{
    /**
     * The WizardStateTraverser is used to traverse the Wizards states.
     * Simply a Stack where we can traverse back and forth.
     */
    public class WizardStateTraverser
    {
        private Stack<IWizardUserControl> stack = new Stack<IWizardUserControl>();
        private Stack<IWizardUserControl> history = new Stack<IWizardUserControl>();

        public WizardStateTraverser(IWizardUserControl state)
        {
            AddStatesToStack(new IWizardUserControl[] { state } );
        }

        public WizardStateTraverser(IWizardUserControl[] states)
        {
            AddStatesToStack(states);
        }

        private void AddStatesToStack(IWizardUserControl[] states)
        {
            // Pushing in reverse leaves states[0] on top. For example, {A, B, C} pushes C, B and
            // A, and A becomes current.
            for (int i = states.Length - 1; i >= 0; i--)
            {
                stack.Push(states[i]);
            }
        }

        public IWizardUserControl GetCurrentState()
        {
            return stack.Peek();
        }

        /// <summary>
        /// For example, if A is current above B and A returns {X, Y}, then after this A is in
        /// history and the stack reads X, Y, B.
        /// </summary>
        public void NextState()
        {
            if (HasNext())
            {
                IWizardUserControl currentState = stack.Pop();

                history.Push(currentState);

                IWizardUserControl[] nextStates = currentState.GetNextWizardControls();
                if (nextStates != null && nextStates.Length > 0)
                {
                    AddStatesToStack(nextStates);
                }
            }

        }

        /// <summary>
        /// Continuing the example, going back pops A from history, removes X and Y, and pushes A
        /// back, leaving A, B. A page with null follow-ups removes nothing.
        /// </summary>
        public void PrevState()
        {
            if (HasPrevious())
            {
                IWizardUserControl prevState = history.Pop();
                IWizardUserControl[] nextStates = prevState.GetNextWizardControls();
                if (nextStates != null)
                {
                    foreach (IWizardUserControl cont in nextStates)
                    {
                        stack.Pop();
                    }
                }
                stack.Push(prevState);
            }
        }

        /// <summary>
        /// Forward is possible if the current page has follow-up pages or another page waits below
        /// it. GetCurrentState throws on an empty stack, which happens when the traverser was built
        /// from an empty array.
        /// </summary>
        public bool HasNext()
        {
            IWizardUserControl[] nextStates = GetCurrentState().GetNextWizardControls();
            return (nextStates != null && nextStates.Length > 0) || stack.Count >= 2;
        }
        public bool HasPrevious()
        {
            return history.Count >= 1;
        }
    }
}

/*
 * Carries a background load's argument, status text, progress and active flag between threads. The
 * text and the flag are volatile, so a write on one thread is seen by readers on another. The
 * argument is fixed at construction, and each instance starts active with zero progress.
 */
using System;
using DispatchCore;
using TurboVUi;

namespace SelvoRix
{
    public class LoadArgs
    {
        /// <summary>
        /// Not volatile, since C# does not allow volatile on a double field.
        /// </summary>
        private double progress;
        private volatile string loadText;
        private volatile bool active;
        private readonly Object threadArgs;

        public LoadArgs(Object args, string loadText)
        {            
            this.threadArgs = args;
            this.Active = true;
            this.loadText = loadText;
            this.progress = 0;
        }

        public double Progress
        {
            get { return this.progress; }
            set { this.progress = value;  }
        }

        public string LoadText
        {
            get { return this.loadText; }
            set { this.loadText = value; }
        }

        public Object ThreadArgs
        {
            get { return this.threadArgs; }
        }

        public bool Active
        {
            get { return this.active; }
            set { this.active = value; }
        }
    }
}

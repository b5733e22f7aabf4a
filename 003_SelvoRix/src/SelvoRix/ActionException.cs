/*
 * Exception that carries only a message, passed straight to the base Exception.
 */
using System;

namespace SelvoRix
{
    public class ActionException : Exception
    {
        public ActionException(string msg) : base(msg) { }
    }
}

/*
 * Defines the contract the translator uses to inspect an object it knows only as object, plus a
 * generic base that casts that object to T and forwards to typed overloads. Subclasses supply
 * names, string properties, child objects and add-event registration, and new children are
 * reported through OnControlAdded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MultiLanguageSupportLib
{
    public abstract class IClassReflector
    {
        /// <summary>
        /// Starts with an empty handler, so InvokeOnControlAdded never meets a null event.
        /// </summary>
        public event Action<object> OnControlAdded = (c) => { };

        public abstract string GetName(object obj);
        public virtual IEnumerable<PropertyInfo> GetStringProperties()
        {
            return new PropertyInfo[0];
        }

        public abstract Type GetReflectionType();
        public abstract IEnumerable<object> GetSubObjects(object obj);

        public abstract void RegisterOnControlAdded(object obj);

        protected void InvokeOnControlAdded( object obj )
        {
            this.OnControlAdded.Invoke(obj);
        }
    }

    public abstract class AbstractClassReflector<T> : IClassReflector
    {
        public abstract string GetName(T obj);

        public override string GetName(object obj)
        {
            // A mismatched object fails the cast with InvalidCastException. The lookup only hands
            // over objects whose type equals T or derives from it.
            return this.GetName((T)obj);
        }

        public override Type GetReflectionType()
        {
            return typeof(T);
        }

        public override IEnumerable<object> GetSubObjects(object obj)
        {
            return this.GetSubObjects((T)obj);
        }

        public virtual IEnumerable<object> GetSubObjects(T obj)
        {
            return new object[0];
        }

        public override void RegisterOnControlAdded(object obj)
        {
            this.RegisterOnControlAdded((T)obj);
        }

        public virtual void RegisterOnControlAdded(T obj)
        {
        }
    }
}

/*
 * Publish/subscribe dispatch by reflection. Register scans an object's public instance methods
 * marked with SubscriberAttribute and files each one under its exact ordered list of parameter
 * types. Post builds the same kind of key from the runtime types of its arguments and invokes
 * every matching method. Matching uses exact type equality, so a handler that takes a base class
 * or an interface gets no events posted with a derived type. The dictionary and each handler list
 * have their own locks, and Post invokes handlers outside both locks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Selravel.Util
{
    /// <summary>
    /// Marker only; Register and Unregister check for it with Attribute.IsDefined and read nothing
    /// from it.
    /// </summary>
    public class SubscriberAttribute : Attribute
    {
    }

    /// <summary>
    /// It uses reflection to register and post to methods instead
    /// of events and interface implementation.
    /// 
    /// example:
    /// 
    ///     class SomethingHappenedEvent {} //Some event
    ///     
    ///     class OtherSubscribingClass
    ///     {
    ///         [Subscriber]
    ///         public void onSomethingHappened(SomethingHappenedEvent e){}
    ///     }
    ///     
    /// usage:
    /// 
    ///     var bus = new EventBus();
    ///     var objToSubscribe = new OtherSubscribingClass();
    ///     
    ///     bus.Register(objToSubscribe);
    ///     
    ///     bus.Post(new SomethingHappenedEvent());
    /// 
    /// </summary>
    /// 

    public class EventBus
    {
        /// <summary>
        /// Maps a parameter-type list to every (object, method) pair registered for it. Lists are
        /// created on demand and stay in the map even after Unregister empties them.
        /// </summary>
        private readonly Dictionary<MethodSignature, List<RegisteredObject>> eventMapping;

        public EventBus()
        {
            this.eventMapping = new Dictionary<MethodSignature, List<RegisteredObject>>();
        }

        /// <summary>
        /// Registering the same object twice adds its methods twice, so each Post then calls them
        /// twice.
        /// </summary>
        public void Register(object obj)
        {
            if (obj == null) throw new ArgumentNullException("Cannot register null object");

            var objType = obj.GetType();
            var methods = objType.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            foreach (var info in methods)
            {
                if (Attribute.IsDefined(info, typeof(SubscriberAttribute)))
                {
                    var signature = getMethodSignature(info);
                    var regobj = new RegisteredObject(obj, info);
                    mapToType(signature, regobj);
                }
            }
        }

        /// <summary>
        /// Removes every entry for this object, matched by reference, under each signature its
        /// marked methods use, including entries from repeated Register calls.
        /// </summary>
        public void Unregister(object obj)
        {
            if (obj == null) throw new ArgumentNullException("Cannot register null object");

            var objType = obj.GetType();
            var methods = objType.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            foreach (var info in methods)
            {
                if (Attribute.IsDefined(info, typeof(SubscriberAttribute)))
                {
                    var signature = getMethodSignature(info);
                    removeObject(signature, obj);
                }
            }
        }

        private void removeObject(MethodSignature signature, object obj)
        {
            List<RegisteredObject> listObj = null;
            lock (eventMapping)
            {
                if (eventMapping.ContainsKey(signature))
                {
                    listObj = eventMapping[signature];
                }
            }
            if (listObj != null)
            {
                lock (listObj)
                {
                    // The index is stepped back after RemoveAt so that the element shifted into
                    // slot i is checked too.
                    for (int i = 0; i < listObj.Count; i++)
                    {
                        if (listObj[i].Object == obj)
                        {
                            listObj.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        private MethodSignature getMethodSignature(System.Reflection.MethodInfo methodinfo)
        {
            var ofinfo = methodinfo.GetParameters();
            var arType = new Type[ofinfo.Length];
            for (int i = 0; i < ofinfo.Length; i++)
            {
                arType[i] = ofinfo[i].ParameterType;
            }
            return new MethodSignature(arType);
        }

        /// <summary>
        /// The dictionary lock covers only the lookup or creation of the list. Adding happens under
        /// the list's own lock, so other signatures are not blocked.
        /// </summary>
        private void mapToType(MethodSignature signature, RegisteredObject obj)
        {
            List<RegisteredObject> listObj = null;
            lock (eventMapping)
            {
                if (eventMapping.ContainsKey(signature))
                {
                    listObj = eventMapping[signature];
                }
                else
                {
                    listObj = new List<RegisteredObject>();
                    eventMapping[signature] = listObj;
                }
            }

            lock (listObj)
            {
                listObj.Add(obj);
            }
        }

        /// <summary>
        /// Arguments must match a handler's parameters in number, order and exact runtime type. A
        /// null argument throws in Wrap, and a signature with no subscribers does nothing.
        /// </summary>
        public void Post(params object[] args)
        {
            var signature = MethodSignature.Wrap(args);
            List<RegisteredObject> objMethods = null;
            lock (eventMapping)
            {
                if (eventMapping.ContainsKey(signature))
                {
                    objMethods = eventMapping[signature];
                }
            }

            if (objMethods != null)
            {
                RegisteredObject[] objAr = null;
                lock (objMethods)
                {
                    // Handlers run on a snapshot of the list, so they can Register or Unregister
                    // during dispatch without changing this loop. An exception thrown inside a
                    // handler reaches the caller wrapped by MethodInfo.Invoke, and the handlers
                    // after it are not run.
                    objAr = objMethods.ToArray();
                }
                foreach (var obj in objAr)
                {
                    obj.MethodInfo.Invoke(obj.Object, args);
                }
            }
        }

        private void asyncCallback(object args)
        {
            Post((object[])args);
        }

        /// <summary>
        /// Runs Post on a thread-pool thread, so handlers can run on a thread other than the
        /// caller's. The args array is passed as the work item state, and asyncCallback casts it
        /// back.
        /// </summary>
        public void AsyncPost(params object[] args)
        {
            if (!ThreadPool.QueueUserWorkItem(asyncCallback, args))
            {
                throw new ArgumentException("Failed to queue EventBus callback on Thread Pool");
            }
        }
    }

    /// <summary>
    /// Dictionary key made of parameter types in order. Equality compares the types position by
    /// position.
    /// </summary>
    class MethodSignature
    {
        private Type[] ary;

        public MethodSignature(Type[] ary)
        {
            this.ary = ary;
        }

        public static MethodSignature Wrap(params object[] args)
        {
            var ary = new Type[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == null) throw new ArgumentNullException("Arguments cannot be null.");
                ary[i] = args[i].GetType();
            }
            return new MethodSignature(ary);
        }

        /// <summary>
        /// The sum of the type hashes does not depend on order, so (A, B) and (B, A) hash alike,
        /// but Equals still keeps them apart. An empty signature hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            foreach (var obj in ary)
            {
                hash += obj.GetHashCode();
            }
            return hash;
        }

        public override bool Equals(object other)
        {
            if (other is MethodSignature)
            {
                var mother = (MethodSignature)other;
                if (mother.ary.Length == ary.Length)
                {
                    for (int i = 0; i < ary.Length; i++)
                    {
                        if (mother.ary[i] != ary[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Pairs a subscriber instance with one of its marked methods, which Post calls through
    /// reflection.
    /// </summary>
    public class RegisteredObject
    {
        public System.Reflection.MethodInfo MethodInfo { get; private set; }
        public object Object { get; private set; }

        public RegisteredObject(object obj, System.Reflection.MethodInfo info)
        {
            this.Object = obj;
            this.MethodInfo = info;
        }
    }


    public class DeadEvent
    {
        public object Object { get; private set; }

        public DeadEvent(object obj)
        {
            this.Object = obj;
        }
    }
}

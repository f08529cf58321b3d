using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Concurrent;
using System.Runtime.Serialization;

namespace Dralemex.Code.Model
{
    /// <summary>
    /// Represents an interface.
    /// </summary>
    [Serializable]
    public class Interface
    {
        private string name;
        /// <summary>
        /// Gets or sets the name of this interface.
        /// </summary>
        /// <value>The name of interface.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string serviceContractNamespace;
        /// <summary>
        /// Gets or sets the service contract namespace of this interface.
        /// </summary>
        /// <value>The service contract namespace.</value>
        public string ServiceContractNamespace
        {
            get { return serviceContractNamespace; }
            set { serviceContractNamespace = value; }
        }
        /// <summary>
        /// A concurrent queue keeps methods in insertion order and lets several threads add without
        /// locking; it is exposed only as IEnumerable so callers add through AddMethod or
        /// AddMethods.
        /// </summary>
        [NonSerialized]
        private ConcurrentQueue<Method> methods = null;
        /// <summary>
        /// Gets the methods specified on this interface.
        /// </summary>
        /// <value>The methods.</value>
        public IEnumerable<Method> Methods
        {
            get { return methods; }
        }
        private string className = null;
        /// <summary>
        /// Gets the class name that implements this interface.
        /// </summary>
        /// <value>The name of the class.</value>
        public string ClassName
        {
            get
            {
                // Computed once and cached, so later changes to Name are not reflected; drops the
                // first character, e.g. "IOrderService" gives "OrderService". Throws if Name is
                // null or empty.
                if (className == null)
                    className = Name.Remove(0, 1);
                return className;
            }
        }
        private string clientBaseName;
        /// <summary>
        /// Gets or sets the name of the client base specified to implements this interface.
        /// </summary>
        /// <value>The name of the client base.</value>
        public string ClientBaseName
        {
            get { return clientBaseName; }
            set { clientBaseName = value; }
        }
        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        /// <value>The name of the entity.</value>
        public string EntityName
        {
            get
            {
                // Removes every "Service" occurrence, not just a suffix, e.g. "OrderService" gives
                // "Order"; passing null to Replace deletes the matches.
                return ClassName.Replace("Service", null);
            }
        }

        [NonSerialized]
        private ConcurrentQueue<string> serviceKnownTypes = null;
        /// <summary>
        /// The queues cross serialization (the inspector's AppDomain) as these arrays, since not
        /// every runtime can serialize a ConcurrentQueue.
        /// </summary>
        private Method[] serializedMethods = null;
        private string[] serializedServiceKnownTypes = null;
        /// <summary>
        /// Gets the service known types.
        /// </summary>
        /// <value>The service known types.</value>
        public IEnumerable<string> ServiceKnownTypes
        {
            get { return serviceKnownTypes; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Interface"/> class.
        /// </summary>
        public Interface()
        {
            // Both queues are created here so Methods and ServiceKnownTypes are never null.
            methods = new ConcurrentQueue<Method>();
            serviceKnownTypes = new ConcurrentQueue<string>();
        }
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            serializedMethods = methods.ToArray();
            serializedServiceKnownTypes = serviceKnownTypes.ToArray();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            methods = new ConcurrentQueue<Method>(serializedMethods);
            serviceKnownTypes = new ConcurrentQueue<string>(serializedServiceKnownTypes);
        }
        /// <summary>
        /// Adds the specified method.
        /// </summary>
        /// <param name="method">The method.</param>
        public void AddMethod(Method method)
        {
            methods.Enqueue(method);
        }
        /// <summary>
        /// Adds the methods.
        /// </summary>
        /// <param name="methods">The methods.</param>
        public void AddMethods(IEnumerable<Method> methods)
        {
            // The parameter shadows the field, so "this." is needed to reach the queue.
            foreach (var method in methods)
                this.methods.Enqueue(method);
        }
        /// <summary>
        /// Adds the service known types.
        /// </summary>
        /// <param name="types">The types.</param>
        public void AddServiceKnownTypes(IEnumerable<string> types)
        {
            // Duplicates are kept; nothing here filters repeated type names.
            foreach (var type in types)
                serviceKnownTypes.Enqueue(type);
        }
    }
}

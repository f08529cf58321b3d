/*
 * Serializable model of a service interface holding its name, contract namespace, client base name
 * and methods. AddMethod and AddMethods append to a concurrent queue, so methods keep insertion
 * order. ClassName and EntityName derive further names from Name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dralemex.Code.Model
{

    [Serializable]
    public class Interface
    {
        public string Name { get; set; }

        public Interface()
        {
            methods = new ConcurrentQueue<Method>();
        }

        public string ServiceContractNamespace { get; set; }

        private ConcurrentQueue<Method> methods = null;
        public IEnumerable<Method> Methods
        {
            get { return methods; }
        }

        private string className = null;
        public string ClassName
        {
            get
            {
                // Computed once and then cached, so later changes to Name are not seen. It drops
                // the first character: "IOrderService" gives "OrderService", and EntityName then
                // removes every "Service" to give "Order". A null or empty Name throws here.
                if (className == null)
                    className = Name.Remove(0, 1);


                return className;
            }
        }

        public string ClientBaseName {get;set;}
        

        public string EntityName
        {
            get
            {
                return ClassName.Replace("Service", null);
            }
        }

        public void AddMethod(Method method)
        {
            methods.Enqueue(method);
        }

        public void AddMethods(IEnumerable<Method> methods)
        {
            foreach (var method in methods)
                this.methods.Enqueue(method);
        }
    }
}

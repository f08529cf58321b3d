/*
 * Loads an assembly from a path, finds its public interfaces that carry ServiceContractAttribute,
 * and builds a model of their operation-contract methods grouped by namespace. GetInterfacesAsync
 * starts one task per namespace group, and each task runs CreateNamespace, which walks that
 * group's interfaces in parallel and raises ProgressChanged for each one. When every task has
 * ended, a continuation stores the namespaces in the shared dictionary and raises ProcessFinished
 * with either a copy of them or the base exception. CancelGetInterfaces cancels the latest run,
 * and both events are raised from thread-pool threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

using Dralemex.Code.EventArguments;

using Model = Dralemex.Code.Model;

namespace Dralemex.Code.Inspection
{
    public class AssemblyOperationContractInspector : IOperationContractInspector, IDisposable
    {
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        public event EventHandler<ProgressResultEventArgs> ProcessFinished;

        private string contractsAssemblyPath = null;
        private CancellationTokenSource cancellationTokenSource = null;

        /// <summary>
        /// Keyed by namespace name, cleared when a run starts and filled only by the continuation,
        /// so Namespaces reads empty or partial content while a run is underway.
        /// </summary>
        private ConcurrentDictionary<string, Model.Namespace> namespaces = null;
        public IEnumerable<Model.Namespace> Namespaces { get { return namespaces.Values.AsEnumerable<Model.Namespace>(); } }

        /// <summary>
        /// Only the path is stored; the assembly is loaded again on each GetInterfacesAsync call.
        /// </summary>
        public AssemblyOperationContractInspector(string contractsAssemblyPath)
        {
            namespaces = new ConcurrentDictionary<string, Model.Namespace>();
            this.contractsAssemblyPath = contractsAssemblyPath;
        }

        public void GetInterfacesAsync(string clientBase, string serviceContractsNamespace)
        {
            // A new source is created on every call, so CancelGetInterfaces only reaches the
            // latest run. The run's tasks keep its token, even if a later call or Dispose replaces
            // the field.
            cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;
            namespaces.Clear();

            // Loading and type export run synchronously on the caller's thread, so a load failure
            // throws from this call instead of reaching ProcessFinished.
            Assembly assembly = Assembly.LoadFrom(this.contractsAssemblyPath);
            Type[] types = assembly.GetExportedTypes();

            // Keeps interfaces carrying at least one ServiceContractAttribute; classes and
            // non-public types are dropped.
            var serviceInterfaces =
                from t in types
                where t.IsInterface && t.IsPublic
                let attributes = from i in t.GetCustomAttributes(typeof(ServiceContractAttribute), true).Cast<ServiceContractAttribute>() select i
                where attributes.Count() > 0
                select t;

            // Groups by Type.Namespace, so three contracts spread over two namespaces give two
            // groups and two tasks.
            var serviceNamespaces = serviceInterfaces.GroupBy(i => i.Namespace);
            var serviceNamespacesCount = serviceNamespaces.Count();
            var tasks = new Task<Model.Namespace>[serviceNamespacesCount];
            for (int i = 0; i < serviceNamespacesCount; i++)
            {
                // The client base, the namespace group, the contract namespace and the run's token
                // travel as one state object because StartNew passes a single argument.
                Tuple<string,IGrouping<string, Type>, string, CancellationToken> taskArguments = new Tuple<string ,IGrouping<string, Type>, string, CancellationToken>(
                    clientBase, serviceNamespaces.ElementAt(i), serviceContractsNamespace, cancellationToken);
                // Passing the token means a task cancelled before it starts never runs
                // CreateNamespace, and reading its Result later throws into the catch below.
                tasks[i] = Task<Model.Namespace>.Factory.StartNew(CreateNamespace, taskArguments, 
                    cancellationToken);
            }

            // The continuation takes no token, so it runs after a Cancel too and ProcessFinished is
            // always raised.
            Task.Factory.ContinueWhenAll<Model.Namespace>(tasks, e =>
                {
                    List<Model.Namespace> namespaces = new List<Model.Namespace>(tasks.Length);
                    try
                    {
                        for (int i = 0; i < tasks.Length; i++)
                        {
                            // Each Result is read only after every task has finished, and throws
                            // if the task failed or was cancelled. The map is emptied at the start
                            // of each run, so TryAdd only meets names of this run.
                            this.namespaces.TryAdd(tasks[i].Result.Name, tasks[i].Result);
                        }
                        // Reached only when every task produced a Result.
                        ReportResult();
                    }
                    catch (AggregateException error)
                    {
                        // Results are read in array order, so this is the innermost exception of
                        // the first failed or cancelled task, and namespaces added before it stay
                        // in the map.
                        ReportResult(error.GetBaseException());
                    }
                });
        }

        /// <summary>
        /// Does nothing before the first run or after Dispose.
        /// </summary>
        public void CancelGetInterfaces()
        {
            if (cancellationTokenSource != null)
                cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Tasks already started keep their own token; a later GetInterfacesAsync call creates a
        /// new source.
        /// </summary>
        public void Dispose()
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Dispose();
                cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// The state is the tuple built in GetInterfacesAsync: client base, namespace group,
        /// contract namespace and token, in that order.
        /// </summary>
        private Model.Namespace CreateNamespace(object state)
        {
            Tuple<string, IGrouping<string, Type>, string, CancellationToken> arguments = (Tuple<string, IGrouping<string, Type>, string, CancellationToken>)state;
            var parallelOption = new ParallelOptions { CancellationToken = arguments.Item4 };
            IGrouping<string, Type> group = arguments.Item2;
            string serviceContractsNamespace = arguments.Item3;

            Model.Namespace ns = new Model.Namespace { Name = group.Key };

            // A concurrent bag because the ForEach bodies add at once, so the order of
            // ns.Interfaces is not fixed.
            ConcurrentBag<Model.Interface> interfaces = new ConcurrentBag<Model.Interface>();

            Parallel.ForEach<Type>(group, parallelOption, t =>
                {
                    // Every interface of a run carries the same client base and contract namespace
                    // given to GetInterfacesAsync.
                    Model.Interface i = new Model.Interface { Name = t.Name, ClientBaseName = arguments.Item1, ServiceContractNamespace = serviceContractsNamespace };

                    ReportProgress(i);

                    // GetMethods on an interface type returns only the methods that interface
                    // declares, not those of interfaces it extends.
                    var methods = from MethodInfo m in t.GetMethods()
                                  where m.GetCustomAttributes(typeof(OperationContractAttribute), false).Length > 0
                                  select m;

                    i.AddMethods(from m in methods
                                 select new Model.Method
                                 {
                                     Name = m.Name,
                                     OverloadedName = GetOverloadedName(m),
                                     ReturnType = GetTypeName(m.ReturnType),
                                     Parameters = (from p in m.GetParameters() select new Model.Parameter
                                                   {
                                                       Name = p.Name,
                                                       Type = GetTypeName(p.ParameterType)
                                                   }).ToList()
                                 });
                    interfaces.Add(i);
                });

            ns.Interfaces.AddRange(interfaces);
            return ns;
        }

        /// <summary>
        /// Called only for methods already filtered to have the attribute, so index 0 exists. Get
        /// with Name set to GetById gives "GetById"; without a Name it gives "Get".
        /// </summary>
        private string GetOverloadedName(MethodInfo methodInfo)
        {
            OperationContractAttribute oca = methodInfo.GetCustomAttributes(
                typeof(OperationContractAttribute), false)[0] as OperationContractAttribute;
            return string.IsNullOrEmpty(oca.Name) ? methodInfo.Name : oca.Name;
        }

        private string GetTypeName(Type type)
        {
            string typeName = null;
            if (type.IsGenericType)
            {
                // Generic types are written as "Name<T1,T2>", each argument named the same way,
                // so List<Dictionary<string,int[]>> gives "List<Dictionary<System.String,System.Int32[]>>".
                string definitionName = type.GetGenericTypeDefinition().FullName;
                typeName = definitionName.Substring(0, definitionName.IndexOf('`')) + "<" + string.Join(",", type.GetGenericArguments().Select(GetTypeName)) + ">";
            }
            else
            {
                // For an enum Status nested in My.Ns.Order, FullName "My.Ns.Order+Status" loses
                // the namespace to become ".Order+Status", loses dots to become "Order+Status",
                // then gives "Order.Status".
                typeName = type == typeof(void) ? "void" :
                    type.IsEnum && type.IsNested ? type.FullName.Replace(type.Namespace, null).Replace(".", null).Replace("+", ".") : type.FullName;
            }

            return typeName;
        }

        private void ReportProgress(Model.Interface itf)
        {
            if (ProgressChanged != null)
            {
                // Can run on several worker threads at the same time, so handlers must cope with
                // concurrent calls.
                ProgressChanged(this, new ProgressEventArgs { Message = string.Format("Processing interface: {0}", itf.Name) });
            }
        }

        /// <summary>
        /// Copies into a plain Dictionary, so handlers get a snapshot apart from the shared map.
        /// </summary>
        private void ReportResult()
        {
            Dictionary<string, Model.Namespace> dict = new Dictionary<string, Model.Namespace>();
            foreach (var namespaceItem in this.namespaces)
            {
                dict.Add(namespaceItem.Key, namespaceItem.Value);
            }
            ReportResult(new ProgressResultEventArgs(dict));
        }

        private void ReportResult(Exception error)
        {
            ReportResult(new ProgressResultEventArgs(error));
        }

        private void ReportResult(ProgressResultEventArgs resultEventArgs)
        {
            // The handler runs on the continuation's thread, not the thread that called
            // GetInterfacesAsync.
            if (ProcessFinished != null)
            {
                ProcessFinished(this, resultEventArgs);
            }
        }
    }
}

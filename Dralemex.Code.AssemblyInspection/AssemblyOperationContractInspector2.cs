using Dralemex.Code.Contracts.EventArguments;
using Dralemex.Code.Contracts.Inspection;
using Dralemex.Code.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace Dralemex.Code.AssemblyInspection
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets the inspector live in another AppDomain and be used
    /// through a proxy. The contracts assembly is then loaded into that domain.
    /// </summary>
    public class AssemblyOperationContractInspector2 : MarshalByRefObject, IOperationContractInspector, IDisposable
    {
        #region private fields
        /// <summary>
        /// Path to assembly with contracts/interfaces
        /// </summary>
        private string contractsAssemblyPath = null;

        /// <summary>
        /// Cancellation token source for cancelling extraction.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = null;

        /// <summary>
        /// Concurrent collection of namespaces
        /// </summary>
        private ConcurrentDictionary<string, Namespace> namespaces = null;

        /// <summary>
        /// Determines if single threaded mode execution is to be used.
        /// </summary>
        private bool useSingleThreadedMode = false;

        /// <summary>
        /// Task scheduler to use
        /// </summary>
        private TaskScheduler scheduler = null;
        #endregion

        #region public events
        /// <summary>
        /// Event used to raise progress changed events
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Event used to raise process finished events
        /// </summary>
        public event EventHandler<ProgressResultEventArgs> ProcessFinished;
        #endregion

        #region constructors
        /// <summary>
        /// Creates an inspector for the contracts assembly at the specified path.
        /// </summary>
        /// <param name="contractsAssemblyPath"></param>
        public AssemblyOperationContractInspector2(string contractsAssemblyPath)
        {
            // Created once per instance and cleared at the start of every run, so a run returns
            // only its own results.
            namespaces = new ConcurrentDictionary<string, Namespace>();
            this.contractsAssemblyPath = contractsAssemblyPath;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Gets list of namespaces.
        /// </summary>
        public IEnumerable<Namespace> Namespaces
        {
            get
            {
                // ConcurrentDictionary.Values returns a snapshot, so namespaces added later do not
                // show up in an earlier enumeration.
                return namespaces.Values.AsEnumerable<Namespace>();
            }
        }

        /// <summary>
        /// Gets a list of service contracts/interfaces in the specified assembly
        /// </summary>
        /// <param name="clientBase"></param>
        /// <param name="serviceContractsNamespace"></param>
        /// <returns></returns>
        public Dictionary<string, Namespace> GetInterfaces(string clientBase, string serviceContractsNamespace)
        {
            // holds references to each one of the namespaces.
            Dictionary<string, Namespace> interfaces = new Dictionary<string, Namespace>();

            // Initialize cancellation token.
            this.cancellationTokenSource = new CancellationTokenSource();
            this.namespaces.Clear();

            // Create inspection tasks
            Task<Namespace>[] tasks = CreateInspectionTasks(clientBase, serviceContractsNamespace);
            // wait for all running tasks to finish execution
            Task.WaitAll(tasks);

            // read all the tasks results into the namespaces list.
            GatherInspectionTasksResults(tasks);

            // create namespaces
            foreach (KeyValuePair<string, Namespace> pair in namespaces)
            {
                interfaces.Add(pair.Key, pair.Value);
            }
            // This is a plain copy, so the caller can change it without touching the internal
            // dictionary.
            return interfaces;
        }

        /// <summary>
        /// Begins the asynchronous execution of the assembly inspection process.
        /// </summary>
        /// <param name="clientBase"></param>
        /// <param name="serviceContractsNamespace"></param>
        public void GetInterfacesAsync(string clientBase, string serviceContractsNamespace)
        {
            // Initialize cancellation token.
            this.cancellationTokenSource = new CancellationTokenSource();
            this.namespaces.Clear();
            // The continuation keeps this run's source, even if a later call or Dispose replaces
            // the field.
            CancellationTokenSource runCancellationTokenSource = this.cancellationTokenSource;


            // create inspection tasks.
            Task<Namespace>[] tasks = CreateInspectionTasks(clientBase, serviceContractsNamespace);
            // This is a fresh source, so it is cancelled here only if CancelGetInterfaces ran
            // while the tasks were being created.
            if (!runCancellationTokenSource.IsCancellationRequested)
            {
                // wait for all tasks to finish executing and report results.
                Task.Factory.ContinueWhenAll(tasks, (t) =>
                {
                    // Ignore results of all tasks if process is cancelled.
                    if (!runCancellationTokenSource.IsCancellationRequested)
                    {
                        try
                        {
                            // aggregate all tasks results into place
                            GatherInspectionTasksResults(tasks);

                            // report results back to the caller
                            ReportResult();
                        }
                        catch (AggregateException error)
                        {
                            // A faulted task is reported as the run's error.
                            ReportResult(error.GetBaseException());
                        }
                    }
                    else
                    {
                        // The continuation takes no token, so it runs once all tasks end and
                        // reports a cancel that came at any time before this check.
                        ReportResult(new OperationCanceledException("Inspection cancelled"));
                    }
                });
            }
            else
            {
                ReportResult(new OperationCanceledException("Inspection cancelled"));
            }
        }

        /// <summary>
        /// Cancels the Asynchronous execution of assembly inspection.
        /// </summary>
        public void CancelGetInterfaces()
        {
            // Only the source from the most recent call is held, so this cancels that run alone.
            // It does nothing before the first call or after Dispose.
            if (this.cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Disposes the instance of this object.
        /// </summary>
        public void Dispose()
        {
            if (this.cancellationTokenSource != null)
            {
                this.cancellationTokenSource.Dispose();
                // Setting null makes a later CancelGetInterfaces a no-op. A new GetInterfaces call
                // creates a new source.
                this.cancellationTokenSource = null;
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Creates inspection tasks that read namespaces and their associated contracts.
        /// There is a task instance for each unique namespace in the assembly.
        /// </summary>
        /// <param name="clientBase"></param>
        /// <param name="serviceContractsNamespace"></param>
        /// <returns></returns>
        private Task<Namespace>[] CreateInspectionTasks(string clientBase, string serviceContractsNamespace)
        {
            // load assembly into memory.
            Assembly assembly = Assembly.LoadFrom(contractsAssemblyPath);

            // read all public types in the assembly.
            Type[] types = assembly.GetExportedTypes();

            // read all the interfaces that have the System.ServiceModel.ServiceContractAttribute attribute.
            var interfaces = types.Where(t => t.IsInterface && t.IsPublic)
                                  .Select(i => new
                                  {
                                      i,
                                      attributes = i.GetCustomAttributes(typeof(System.ServiceModel.ServiceContractAttribute), true).Cast<System.ServiceModel.ServiceContractAttribute>()
                                  })
                                  .Where(i => i.attributes.Count() > 0)
                                  .Select(i => i.i);

            // create a collection that holds the interfaces for each one of the namespaces contained in the assembly.
            var groups = interfaces.GroupBy(i => i.Namespace);

            // groups is a deferred query. Count and each ElementAt below run the grouping over the
            // exported types again.
            int nsCount = groups.Count();
            Task<Namespace>[] tasks = new Task<Namespace>[nsCount];

            // Create each inspection task and start them all executing.
            for (int i = 0; i < nsCount; i++)
            {
                // group of interfaces for one namespace.
                // The run's token travels with the group, so the task keeps it even if the field
                // is replaced while it runs.
                var inspectionArguments = new Tuple<string, IGrouping<string, Type>, string, CancellationToken>(clientBase, groups.ElementAt(i), serviceContractsNamespace, this.cancellationTokenSource.Token);

                // create inspection tasks
                tasks[i] = Task<Namespace>.Factory.StartNew(CreateNamespace, inspectionArguments, this.cancellationTokenSource.Token);
            }

            // Every task has already been started.
            return tasks;
        }

        /// <summary>
        /// Aggregates all tasks into the namespace dictionary
        /// </summary>
        /// <param name="tasks"></param>
        private void GatherInspectionTasksResults(Task<Namespace>[] tasks)
        {
            for (int i = 0; i < tasks.Length; i++)
            {
                // Namespace names are unique within one run because the tasks come from a GroupBy
                // on namespace, and each run starts from an empty dictionary. Reading Result waits
                // for the task, and throws AggregateException if the task faulted or was
                // cancelled.
                namespaces.TryAdd(tasks[i].Result.Name, tasks[i].Result);
            }
        }

        /// <summary>
        /// Creates a single Namespace instance using the specified grouping.
        /// </summary>
        /// <param name="state"></param>
        private Namespace CreateNamespace(object state)
        {
            // The tuple holds the client base, the group of interfaces, the service contracts
            // namespace and the run's cancellation token, in that order.
            var arguments = (Tuple<string, IGrouping<string, Type>, string, CancellationToken>)state;

            // Sharing the run's token lets CancelGetInterfaces stop the per-interface loop as
            // well as tasks that have not started.
            ParallelOptions options = new ParallelOptions()
            {
                CancellationToken = arguments.Item4
            };

            var group = arguments.Item2;
            var clientBase = arguments.Item1;
            var serviceContractsNamespace = arguments.Item3;

            Namespace ns = new Namespace()
            {
                Name = group.Key
            };


            // start parallel inspection/contracts.
            // Collection of inspected interfaces.
            ConcurrentBag<Interface> interfaces = new ConcurrentBag<Interface>();
            try
            {
                // Interfaces of one namespace run in parallel, so their order in the bag, and
                // later in ns.Interfaces, is not fixed.
                Parallel.ForEach<Type>(group, options, t =>
                {
                    // define interface instance
                    Interface itf = new Interface()
                    {
                        Name = t.Name,
                        ClientBaseName = clientBase,
                        ServiceContractNamespace = serviceContractsNamespace
                    };

                    // raise progress event
                    ReportProgress(itf);

                    // read all public methods in each
                    // interface that has System.ServiceModel.OperationContractAttribute attribute
                    var methods = t.GetMethods().Where(m => m.GetCustomAttributes(typeof(System.ServiceModel.OperationContractAttribute), false).Length > 0)
                                              .Select(m => new Method()
                                              {
                                                  Name = m.Name,
                                                  OverloadedName = GetOverloadedName(m),
                                                  ReturnType = GetTypeName(m.ReturnType),
                                                  // read all method's parameters.
                                                  Parameters = m.GetParameters().Select(p => new Parameter()
                                                  {
                                                      Name = p.Name,
                                                      Type = GetTypeName(p.ParameterType)
                                                  }).ToList()
                                              });

                    // append the methods to the interface
                    itf.AddMethods(methods);
                    // Interfaces without any operation contract are still added, with an empty
                    // method list.
                    interfaces.Add(itf);

                });
            }
            catch (OperationCanceledException)
            {
                // A cancel during the loop cancels this task, so no partial namespace is returned;
                // the caller reports the cancel once for the whole run.
                throw;
            }

            // append all interfaces to the namespace.
            ns.Interfaces.AddRange(interfaces);
            return ns;
        }

        /// <summary>
        /// Gets the overloaded ("user friendly) name of the specified method.
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <returns></returns>
        /// <remarks>
        /// Returns System.ServiceModel.OperationContractAttribute.Name when it is set; otherwise the method's own name.
        /// </remarks>
        private string GetOverloadedName(MethodInfo methodInfo)
        {
            // Index 0 exists because this is only called for methods already filtered on having
            // OperationContractAttribute.
            OperationContractAttribute attribute = methodInfo.GetCustomAttributes(typeof(System.ServiceModel.OperationContractAttribute), false)[0] as OperationContractAttribute;

            return string.IsNullOrEmpty(attribute.Name) ? methodInfo.Name : attribute.Name;
        }

        /// <summary>
        /// Gets the type name of the specified type.  It's a bit higher level in the sense that it deals with naming generic types and nested enums.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetTypeName(Type type)
        {
            string result = null;
            if (type.IsGenericType)
            {
                // Example: List<string> becomes "System.Collections.Generic.List<System.String>".
                // Each type argument is named the same way, so List<Dictionary<string,int[]>>
                // gives "List<Dictionary<System.String,System.Int32[]>>".
                string definitionName = type.GetGenericTypeDefinition().FullName;
                result = definitionName.Substring(0, definitionName.IndexOf('`')) + "<" + string.Join(",", type.GetGenericArguments().Select(GetTypeName)) + ">";
            }
            else
            {
                // A nested enum's FullName uses '+', so "Outer+Color" becomes "Outer.Color". void
                // maps to the keyword rather than "System.Void".
                result = type == typeof(void) ? "void" :
                         type.IsEnum && type.IsNested ? type.FullName.Replace("+", ".") : type.FullName;
            }
            return result;
        }

        /// <summary>
        /// Raises progress event change.
        /// </summary>
        /// <param name="itf"></param>
        private void ReportProgress(Interface itf)
        {
            if (ProgressChanged != null)
            {
                // This runs on thread-pool threads, often several at once. Handlers must be
                // thread-safe and must marshal to a UI thread themselves.
                ProgressChanged(this, new ProgressEventArgs()
                {
                    Message = string.Format("Processing interface: {0}", itf.Name)
                });
            }
        }

        /// <summary>
        /// Raises event to signal process completeness.
        /// </summary>
        private void ReportResult()
        {
            // The event gets its own copy of the results for the same reason.
            Dictionary<string, Namespace> namespaces = new Dictionary<string, Namespace>();
            foreach (KeyValuePair<string, Namespace> pair in this.namespaces)
            {
                namespaces.Add(pair.Key, pair.Value);
            }
            ReportResult(new ProgressResultEventArgs(namespaces));
        }

        /// <summary>
        /// Raises a process finished event with the specified error.
        /// </summary>
        /// <param name="error"></param>
        private void ReportResult(Exception error)
        {
            ReportResult(new ProgressResultEventArgs(error));
        }

        /// <summary>
        /// Raises the ProcessFinished event with the specified event arguments.
        /// </summary>
        /// <param name="resultEventArgs"></param>
        private void ReportResult(ProgressResultEventArgs resultEventArgs)
        {
            // For asynchronous runs this is raised on a thread-pool thread, not on the caller's
            // thread.
            if (ProcessFinished != null)
            {
                ProcessFinished(this, resultEventArgs);
            }
        }
        #endregion
    }
}

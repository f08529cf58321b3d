/*
 * Walks a Visual Studio project through the DTE code model and builds a model of its interfaces,
 * grouped by namespace, with their methods and parameters. A scan runs either on the caller's
 * thread through the public GetProjectInterfaces, or on a BackgroundWorker started by
 * GetInterfacesAsync, which calls that same method. The recursive walk reads folders and .cs
 * files, fills the shared namespaces dictionary and raises ProgressChanged for each interface. The
 * scan ends by raising ProcessFinished with either the gathered namespaces or the caught
 * exception. Cancellation is polled in every loop, so a cancelled scan still finishes and reports
 * what it had gathered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EnvDTE;
using Dralemex.Code.EventArguments;
using Dralemex.Code.Model;
using System.Threading;

namespace Dralemex.Code.Inspection
{
    public class OperationContractInspector : IOperationContractInspector, IDisposable
    {

        #region IOperationContractInspector Members
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        public event EventHandler<ProgressResultEventArgs> ProcessFinished;
        #endregion
        #region Private Fields
        /// <summary>
        /// Only GetInterfacesAsync scans this project; the synchronous GetProjectInterfaces is
        /// handed its own.
        /// </summary>
        private Project contractsProject = null;
        // important to keep the namespaces unique, because dictionaries are used. As there it is possible that the same interface exists in different projects 
        private Dictionary<string, Namespace> namespaces = new Dictionary<string, Namespace>();
        /// <summary>
        /// Set again at the start of each scan and copied onto every Interface that scan creates.
        /// </summary>
        private string clientBaseName = null;
        private string serviceContractsNamespace = null;
        /// <summary>
        /// Non-null only while an async scan is live, and its presence decides how progress and the
        /// result are raised.
        /// </summary>
        private BackgroundWorker projectInterfacesWorker = null;
        /// <summary>
        /// Captured from the constructing thread; a scan run on the worker raises ProcessFinished
        /// through it.
        /// </summary>
        private SynchronizationContext synchronizationContext = null;
        #endregion
        public OperationContractInspector( Project contractsProject)
        {
            this.contractsProject = contractsProject;
            // This is null on a thread without a context, and then ProcessFinished is raised
            // straight on the worker thread.
            synchronizationContext = SynchronizationContext.Current;
        }
        #region IOperationContractInspector Members
        public IEnumerable<Namespace> Namespaces
        {
            // A live view over the dictionary, so the next scan's Clear empties what an earlier
            // caller holds.
            get { return namespaces.Values.AsEnumerable(); }
        }
        public void GetInterfacesAsync( string clientBase, string serviceContractsNamespace)
        {
            // RunWorkerCompleted is not used; completion is signalled by ProcessFinished from
            // inside DoWork.
            projectInterfacesWorker = new BackgroundWorker();
            projectInterfacesWorker.WorkerReportsProgress = true;
            projectInterfacesWorker.WorkerSupportsCancellation = true;
            projectInterfacesWorker.DoWork += new DoWorkEventHandler(OnProjectInterfacesWorkerDoWork);
            projectInterfacesWorker.ProgressChanged += new ProgressChangedEventHandler(OnProjectInterfacesWorkerProgressChanged);
            // pass the project object to the worker
            projectInterfacesWorker.RunWorkerAsync((object)new Tuple<Project, string, string>(contractsProject, clientBase, serviceContractsNamespace));
        }
        public void GetProjectInterfaces(Project project, string clientBase, string serviceContractsNamespace)
        {
            // Results of any earlier scan are dropped, since the dictionary is shared by all scans
            // of this instance.
            namespaces.Clear();
            // Null or empty values fall back to defaults, e.g. a null clientBase gives
            // "ClientBase".
            clientBaseName = string.IsNullOrEmpty(clientBase) ? "ClientBase" : clientBase;
            this.serviceContractsNamespace = string.IsNullOrEmpty(serviceContractsNamespace) ? "http://tempuri.org/" : serviceContractsNamespace;
            try
            {
                foreach (ProjectItem item in project.ProjectItems)
                {
                    // Breaking here still reaches ReportResult, so a cancelled scan reports its
                    // partial namespaces.
                    if (IsProjectInterfacesCancellationPending) break;
                    GetProjectInterfaces(item, clientBase);
                }
                // The result is reported before the worker is nulled below, so ReportResult still
                // sees it and posts to the captured context.
                ReportResult();
            }
            catch (Exception x) 
            {
                System.Diagnostics.Debug.WriteLine(x.Message);
                ReportResult(x);
            }
            // get rid of it
            if (projectInterfacesWorker != null)
            {
                // In the async case this runs on the worker thread while DoWork is still
                // executing.
                projectInterfacesWorker.Dispose();
                projectInterfacesWorker = null;
            }
        }
        public void CancelGetInterfaces()
        {
            // IsBusy guard makes cancelling with no running scan harmless. The field is read once,
            // since the finishing worker nulls it on its own thread.
            BackgroundWorker worker = projectInterfacesWorker;
            if (worker != null && worker.IsBusy) worker.CancelAsync();
        }
        /// <summary>
        /// Disposing does not request cancellation or null the field.
        /// </summary>
        public void Dispose()
        {
            BackgroundWorker worker = projectInterfacesWorker;
            if (worker != null) worker.Dispose();
        }
        #endregion
        #region Private Properties
        /// <summary>
        /// Always false for a synchronous scan, which CancelGetInterfaces therefore cannot stop.
        /// </summary>
        private bool IsProjectInterfacesCancellationPending
        {
            get { return projectInterfacesWorker != null && projectInterfacesWorker.CancellationPending; }
        }
        #endregion
        #region Private Methods
        private void GetProjectInterfaces(ProjectItem projectItem, string clientBase)
        {
            if (IsProjectInterfacesCancellationPending) return;
            // Only folders and .cs physical files are read; references and other file kinds fall
            // through and are skipped.
            if (projectItem.Kind == EnvDTEConstants.vsProjectItemKindPhysicalFolder)
            {
                foreach (ProjectItem item in projectItem.ProjectItems)
                {
                    if (IsProjectInterfacesCancellationPending) break;
                    GetProjectInterfaces(item, clientBase);
                }
            }
            else if (projectItem.Kind == EnvDTEConstants.vsProjectItemKindPhysicalFile && projectItem.Name.EndsWith(".cs"))
            {
                // Only top-level namespace elements are examined, so types declared outside any
                // namespace are not found.
                foreach (CodeElement codeElement in projectItem.FileCodeModel.CodeElements)
                {
                    if (IsProjectInterfacesCancellationPending) break;
                    if (codeElement.Kind == vsCMElement.vsCMElementNamespace )
                    {
                        // Files that share a namespace name are merged into one Namespace object.
                        var ns = AddNamespace(codeElement.Name);
                        foreach (CodeElement el in codeElement.Children)
                        {
                            if (IsProjectInterfacesCancellationPending) break;
                            if (el.Kind == vsCMElement.vsCMElementInterface)
                            {
                                var itf = new Model.Interface() { Name = el.Name, ClientBaseName = clientBaseName, ServiceContractNamespace = serviceContractsNamespace };
                                ns.Interfaces.Add(itf);
                                
                                // report progress
                                if (projectInterfacesWorker != null) projectInterfacesWorker.ReportProgress(0, itf);
                                else ReportProgress(itf);
                                // add the methods
                                foreach (CodeElement func in el.Children)
                                {
                                    if (IsProjectInterfacesCancellationPending) break;
                                    // Only functions become methods; properties and events in the
                                    // interface are skipped.
                                    if (func.Kind == vsCMElement.vsCMElementFunction)
                                    {
                                        EnvDTE.CodeFunction function = func as CodeFunction;
                                        // OverloadedName starts equal to Name and is replaced only
                                        // when the attribute below supplies one.
                                        Model.Method method = new Model.Method() { Name = function.Name, OverloadedName= function.Name, ReturnType = function.Type.AsString };
                                        itf.AddMethod(method);
                                        // DTE collections are 1-based, so Item(1) is the first
                                        // attribute; only that attribute is checked, and only when
                                        // it is named OperationContract and has an argument.
                                        if (function.Attributes.Count > 0 && function.Attributes.Item(1).Name == "OperationContract" && function.Attributes.Item(1).Children.Count > 0)
                                        {
                                            // The first argument is taken whatever its name, and
                                            // its Value is the source text of the expression.
                                            string overloadedName = (function.Attributes.Item(1).Children.Item(1) as EnvDTE80.CodeAttributeArgument).Value;
                                            // Quote characters are stripped from both ends, e.g.
                                            // "\"GetById\"" becomes GetById.
                                            method.OverloadedName = overloadedName.Trim(new char[] { '\"' });
                                        }
                                        // add the parameters
                                        foreach (CodeElement param in function.Parameters)
                                        {
                                            if (IsProjectInterfacesCancellationPending) break;
                                            EnvDTE.CodeParameter parameter = param as CodeParameter;
                                            // Type.AsString is the type as text, not a resolved
                                            // type.
                                            Model.Parameter p = new Model.Parameter() { Name = parameter.Name, Type = parameter.Type.AsString };
                                            method.Parameters.Add(p);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        private Namespace AddNamespace(string name)
        {
            Namespace ns = null;
            // Returns the existing entry when the name was seen earlier in this scan, otherwise
            // creates and stores it.
            if (namespaces.ContainsKey(name))
            {
                ns = namespaces[name];
            }
            else
            {
                ns = new Namespace() { Name = name };
                namespaces.Add(name, ns);
            }
            return ns;
        }
        private void ReportProgress(Interface itf)
        {
            // Raised once per interface when it is found, before its methods are read.
            if (ProgressChanged != null) ProgressChanged(this, new ProgressEventArgs() { Message = string.Format("Processing interface: {0}", itf.Name) });
        }
        private void ReportResult()
        {
            ReportResult(new ProgressResultEventArgs(namespaces));
        }
        private void ReportResult(Exception error)
        {
            ReportResult(new ProgressResultEventArgs(error));
        }
        private void ReportResult(ProgressResultEventArgs resultEventArgs)
        {
            // When run async this is posted to the constructing thread's context, as the worker's
            // progress is, so UI handlers run on their own thread.
            if (ProcessFinished != null)
            {
                // Both conditions are needed to post: the worker marks an async scan, and the
                // context must exist; otherwise the event is raised on the calling thread.
                if (projectInterfacesWorker != null && synchronizationContext != null)
                    synchronizationContext.Post(state => ProcessFinished(this, resultEventArgs), null);
                else
                    ProcessFinished(this, resultEventArgs);
            }
        }
        #endregion
        #region Worker Events Handlers
        /// <summary>
        /// BackgroundWorker raises this on the context that was current when RunWorkerAsync was
        /// called, so ProgressChanged handlers run there.
        /// </summary>
        private void OnProjectInterfacesWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ReportProgress((Interface)e.UserState);
        }
        private void OnProjectInterfacesWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            //fetch parameter
            Tuple<Project, string,string> eventParam = (Tuple<Project,string,string>)e.Argument;
            // Item1 is the project, Item2 the client base name and Item3 the service contracts
            // namespace, in the order GetInterfacesAsync packed them.
            GetProjectInterfaces(eventParam.Item1, eventParam.Item2, eventParam.Item3);
        }
        #endregion    
    }
}

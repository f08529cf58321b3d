/*
 * Drives one run that turns the contracts project's compiled output into client proxy files and
 * adds them to the configured destination projects. StartProcess finds the contracts assembly
 * through ProjectInspector and picks between two paths. The remote path zips the output folder's
 * DLLs, streams the zip to the generator service, then writes, unpacks and adds the returned
 * files. The local path inspects the assembly in a separate AppDomain, unloads that domain, and
 * then runs the MEF-imported TemplateGenerator, whose finished handler closes matching open
 * documents and adds the files. ProcessStatus is the shared state that decides what CancelProcess
 * does, and the status, message and CloseText properties report progress to the bound view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Addins.UI.ViewModel;
using EnvDTE;
using EnvDTE80;
using Dralemex.Code.Contracts;
using Dralemex.Code.Contracts.EventArguments;
using Dralemex.Code.Contracts.Generation;
using Dralemex.Code.Contracts.Inspection;
using Dralemex.Code.Inspection;
using Dralemex.Code.Model;
using WcfClientGenerator.Model.Common;
using WcfClientGenerator.Model.Config;
using WcfClientGenerator.UI.Command;
using WcfClientGenerator.UI.WcfCGServices;

namespace WcfClientGenerator.UI.ViewModel
{
    /// <summary>
    /// ViewModel for code generation view.
    /// </summary>
    public partial class CodeGenerationViewModel : BaseViewModel, IRequestCloseViewModel, IDisposable
    {
        #region Constants
        /// <summary>
        /// Relationship type for core properties resource inside zip package, obtained from:
        /// 
        /// http://stackoverflow.com/questions/9262949/getting-part-with-system-io-packaging-relationshiptype-corepropertiesrelationshi
        /// 
        /// "Hidden" under msdn entry:
        /// 
        /// http://msdn.microsoft.com/en-us/library/system.io.packaging.package.corepropertiesrelationshiptype.aspx
        /// 
        /// Warning:
        /// "Although the system.io.packaging.package class contains this property 
        /// (it is used during construction of the package), this property will not show up 
        /// in the Package.RelationshipTypes property, as it gets filtered out. Unless you really 
        /// need to know this (seeing this sample), you can ignore this."
        /// </summary>
        private const string PackageRelationshipType = "http://schemas.openxmlformats.org/package/2006/relationships/meta data/core-properties";

        /// <summary>
        /// Sample package relationship, obtained from:
        /// 
        /// http://msdn.microsoft.com/en-us/library/system.io.packaging.package.resourcerelationshiptype.aspx
        /// 
        /// "Sets the relationship type in the package for an XML resource, such as your XAML resource."
        /// </summary>
        private const string ResourceRelationshipType = "http://schemas.microsoft.com/opc/2006/sample/required-resource";

        /// <summary>
        /// File name for ZIP package with contract proxies generated on the server.
        /// </summary>
        private const string ContractsPackageName = "_package.zip";

        /// <summary>
        /// File name for ZIP package with consumer proxies generated on the server.
        /// </summary>
        private const string ProxiesPackageName = "_proxies.zip";

        /// <summary>
        /// Directory created to decompress proxy contracts in the desired location.
        /// </summary>
        private const string UnpackFolderName = "Content";

        /// <summary>
        /// Assembly that provides functionality to get contracts using reflection.
        /// </summary>
        private const string AssemblyInspectionModule = "Dralemex.Code.AssemblyInspection.dll";
        #endregion

        #region Events
        /// <summary>
        /// Request closing this window.
        /// </summary>
        public event EventHandler RequestClose;
        #endregion

        #region Fields
        /// <summary>
        /// The configuration for generation.
        /// </summary>
        private WcfClientConfiguration config = null;

        /// <summary>
        /// Visual Studio automation object; it is used to locate the contracts project's output, to
        /// find and close open documents, and to add generated files to the destination projects.
        /// </summary>
        private DTE2 applicationObject = null;

        /// <summary>
        /// The message label text.
        /// </summary>
        private string message = null;

        /// <summary>
        /// The progress steps.
        /// </summary>
        private int progressStepLimit = -1;

        /// <summary>
        /// The current step.
        /// </summary>
        private int currentProgressStep = 0;

        /// <summary>
        /// Local process cancelling command.
        /// </summary>
        private DelegatingCommand cancelProcessCommand = null;

        /// <summary>
        /// Start process command.
        /// </summary>
        private DelegatingCommand startProcessCommand = null;

        /// <summary>
        /// Contract inspector used to discover available proxies.
        /// </summary>
        private IOperationContractInspector contractInspector = null;

        /// <summary>
        /// Set by MEF when InitializeContainer composes this object through the TemplateGenerator
        /// import; CreateProxies configures and starts it, and CancelProcess cancels it while the
        /// status is Generating.
        /// </summary>
        private ITemplateGenerator templateGenerator = null;

        /// <summary>
        /// Phase of the current run, and the state CancelProcess branches on; it starts as
        /// Initializing, so the button closes the window until a run begins.
        /// </summary>
        private ProcessStatus processStatus = ProcessStatus.Initializing;

        /// <summary>
        /// Caption of the close button; it starts as the cancel text and is switched to the close
        /// text when a run ends with an error or with results.
        /// </summary>
        private string closeText = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Code generation view model.
        /// </summary>
        /// <param name="config">The configuration for the generation process.</param>
        /// <param name="applicationObject">The development environment automation object.</param>
        public CodeGenerationViewModel(WcfClientConfiguration config, DTE2 applicationObject)
            : base(SynchronizationContext.Current)
        {
            this.config = config;
            this.applicationObject = applicationObject;

            // Before any run, the button reads as cancel even though CancelProcess closes the
            // window in this state.
            this.closeText = WcfClientGenerator.UI.Resx.AppResources.cancel;

            // Composition runs here, before any start, because CreateProxies reads
            // TemplateGenerator, which the container's import fills in.
            this.InitializeContainer();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Information message.
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                // The old value is compared with the new one so bindings are notified only on a
                // real change; strings compare by value, so assigning an equal text raises
                // nothing.
                var old = this.message;
                this.message = value;
                if (this.message != old)
                    this.NotifyPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Maximum number of process steps.
        /// </summary>
        public int ProgressStepLimit
        {
            get
            {
                return this.progressStepLimit;
            }
            set
            {
                var old = this.progressStepLimit;
                // Set from the generator's StepCount in CreateProxies; it stays -1 until local
                // generation starts, and the remote path never sets it.
                this.progressStepLimit = value;
                if (this.progressStepLimit != old)
                    this.NotifyPropertyChanged("ProgressStepLimit");
            }
        }

        /// <summary>
        /// Current step in the process.
        /// </summary>
        public int CurrentProgressStep
        {
            get
            {
                return this.currentProgressStep;
            }
            set
            {
                var old = this.currentProgressStep;
                // CreateProxies adds one here for each generator progress event, so the value
                // counts up toward ProgressStepLimit.
                this.currentProgressStep = value;
                if (this.currentProgressStep != old)
                    this.NotifyPropertyChanged("CurrentProgressStep");
            }
        }

        /// <summary>
        /// Request for process cancellation.
        /// </summary>
        public ICommand CancelProcessCommand
        {
            get
            {
                if (this.cancelProcessCommand == null)
                {
                    // Created lazily on first access and cached, so every later read hands the
                    // view the same command instance.
                    this.cancelProcessCommand = new DelegatingCommand(this.CancelProcess, this.CanCancelProcess);
                }

                return this.cancelProcessCommand;
            }
        }

        /// <summary>
        /// Starts generation process.
        /// </summary>
        public ICommand StartProcessCommand
        {
            get
            {
                if (this.startProcessCommand == null)
                {
                    this.startProcessCommand = new DelegatingCommand(this.StartProcess, this.CanStartProcess);
                }

                return this.startProcessCommand;
            }
        }

        /// <summary>
        /// Current status of the process.
        /// </summary>
        public ProcessStatus ProcessStatus
        {
            get
            {
                return this.processStatus;
            }
            set
            {
                var old = this.processStatus;
                this.processStatus = value;
                if (this.processStatus != old)
                    this.NotifyPropertyChanged("ProcessStatus");
            }
        }

        /// <summary>
        /// Allow changing the close button text: Cancel/Close.
        /// </summary>
        public string CloseText
        {
            get
            {
                return this.closeText;
            }
            set
            {
                var old = this.closeText;
                this.closeText = value;
                if (this.closeText != old)
                    this.NotifyPropertyChanged("CloseText");
            }
        }

        /// <summary>
        /// Template generator to create code.
        /// </summary>
        [Import]
        public ITemplateGenerator TemplateGenerator
        {
            get
            {
                return templateGenerator;
            }
            set
            {
                templateGenerator = value;
            }
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Deallocated managed used resources.
        /// </summary>
        public void Dispose()
        {
            // The reference is dropped before the container is disposed; disposing a
            // CompositionContainer also disposes the IDisposable parts it created.
            if (this.TemplateGenerator != null)
                this.TemplateGenerator = null;

            if (this.container != null)
            {
                this.container.Dispose();
                // Cleared after disposal so a second Dispose call does not dispose the container
                // again.
                this.container = null;
            }
        }
        #endregion

        #region Composition methods
        private CompositionContainer container = null;

        private void InitializeContainer()
        {
            // Catalog of the templates assembly named in the configuration; its exports are the
            // candidates for the ITemplateGenerator import.
            var assemblyCatalog = new AssemblyCatalog(this.config.TemplatesAssemblyCodeBase);
            this.container = new CompositionContainer(assemblyCatalog);

            var batch = new CompositionBatch();

            // Adds this existing view model as a part, so Compose fills its [Import] properties;
            // Compose throws if the import can't be matched by exactly one export.
            batch.AddPart(this);

            this.container.Compose(batch);
        }
        #endregion

        #region Local process cancelling methods
        private bool CanCancelProcess()
        {
            // Always enabled, because the same command both closes the window and cancels a
            // running phase.
            return true;
        }

        private void CancelProcess()
        {
            // Before a run starts or after it ends, the button acts as Close and asks the view to
            // close the window.
            if (this.processStatus == UI.ProcessStatus.Finished
                || this.processStatus == UI.ProcessStatus.Initializing)
            {
                if (this.RequestClose != null)
                {
                    this.RequestClose(this, EventArgs.Empty);
                }
                return;
            }

            // During analysis, the cancel request goes to the inspector, which lives in its own
            // AppDomain.
            if (this.ProcessStatus == UI.ProcessStatus.Analyzing)
            {
                // Cancel the process
                if (this.contractInspector != null)
                {
                    this.contractInspector.CancelGetInterfaces();
                }
                return;
            }

            // Generating is set only by CreateProxies on the local path; Cancel asks the template
            // generator to stop.
            if (this.ProcessStatus == UI.ProcessStatus.Generating)
            {
                // Cancel the process
                if (this.TemplateGenerator != null)
                {
                    this.TemplateGenerator.Cancel();
                }
                return;
            }
        }
        #endregion

        #region Process methods
        private bool CanStartProcess()
        {
            return true;
        }

        private void StartProcess()
        {
            // The contracts assembly is the contracts project's output.
            var assemblyPath = new ProjectInspector(this.applicationObject).GetOutputFile(this.config.ContractsProjectName);

            // UseGeneratorService chooses between sending the packed output folder to the service
            // and inspecting the assembly locally in a separate AppDomain.
            if (this.config.UseGeneratorService)
                this.StartRemoteGenerationProcess(assemblyPath);
            else
                this.StartLocalGenerationProcess(assemblyPath);
        }

        private void StartRemoteGenerationProcess(string assemblyPath)
        {
            // Only the file name goes to the service, as ContractsAssemblyFileName; the files
            // themselves travel inside the package.
            var assemblyName = Path.GetFileName(assemblyPath);
            // Validating generator service url
            if (string.IsNullOrEmpty(this.config.GeneratorServiceUrl)
                || !Uri.IsWellFormedUriString(this.config.GeneratorServiceUrl, UriKind.Absolute)
                )
            {
                // An empty or non-absolute URL ends the run at once, before anything is packed,
                // and the button switches to Close.
                this.Message = WcfClientGenerator.UI.Resx.AppResources.invalidGeneratorServiceUrlMessage;
                this.ProcessStatus = UI.ProcessStatus.Finished;
                this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
                return;
            }

            // Declared outside the try so the catch can close it when a failure comes before the
            // asynchronous call starts; once the call is issued, the continuation closes it
            // instead.
            FileStream packageStream = null;
            try
            {
                // Only the host part of the service URL is shown, without the scheme, port or
                // path.
                this.Message = string.Format(WcfClientGenerator.UI.Resx.AppResources.requestingGenerationMessage, new Uri(this.config.GeneratorServiceUrl).Host);
                this.ProcessStatus = UI.ProcessStatus.Analyzing;
                // The package is written into GenerationFolder under a fixed name, so each run
                // replaces the previous one.
                var managedContractPath = Path.Combine(this.config.GenerationFolder, ContractsPackageName);
                // Packs the DLLs in the contracts assembly's output folder, so the assemblies it
                // references that were copied there travel with it.
                this.PackContractAssemblies(Path.GetDirectoryName(assemblyPath), managedContractPath);
                // If packing left no file, no request is sent and the run ends with the package
                // failure message.
                if (File.Exists(managedContractPath))
                {
                    packageStream = File.OpenRead(managedContractPath);
                    var client = this.GetServiceClient();
                    var task = this.GenerateProxiesAsync(assemblyName, packageStream, client);
                    // The continuation runs once the call has completed or faulted; a faulted call
                    // makes task.Result in WriteGeneratedFiles throw an AggregateException, which
                    // lands in the catch below.
                    task.ContinueWith(
                        t =>
                        {
                            try
                            {
                                // The request stream is closed before the reply is handled,
                                // whatever the outcome of the call.
                                if (packageStream != null)
                                {
                                    packageStream.Close();
                                    packageStream = null;
                                }
                                this.WriteGeneratedFiles(t);
                                // Close is reached only when writing succeeded; on any exception
                                // the client is aborted instead, because Close on a faulted WCF
                                // channel can itself throw.
                                client.Close();
                            }
                            catch (Exception ex)
                            {
                                client.Abort();
                                Debug.WriteLine(ex.ToString());
                                // The window shows the full exception text, stack trace included.
                                this.Message = ex.ToString();
                                this.ProcessStatus = UI.ProcessStatus.Finished;
                                this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
                            }
                        });
                }
                else
                {
                    this.Message = WcfClientGenerator.UI.Resx.AppResources.failedToGenerateContractsPackageMessage;
                    this.ProcessStatus = UI.ProcessStatus.Finished;
                    this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
                }
            }
            catch (Exception ex)
            {
                // Catches only failures raised before the call is issued, such as packing or
                // opening the package, or a client that can't be built or can't begin the call.
                // Service errors reach the continuation instead.
                if (packageStream != null)
                    packageStream.Close();
                Debug.WriteLine(ex.Message);
                this.Message = ex.Message;
                this.ProcessStatus = UI.ProcessStatus.Finished;
                this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
            }
        }

        private void WriteGeneratedFiles(Task<Stream> task)
        {
            // Reading Result rethrows a service failure wrapped in an AggregateException, which
            // the caller's continuation catches.
            var proxyStream = task.Result;
            if (proxyStream != null)
            {
                this.Message = WcfClientGenerator.UI.Resx.AppResources.writingFilesMessage;
                using (proxyStream)
                {
                    var proxiesPackage = Path.Combine(this.config.GenerationFolder, ProxiesPackageName);
                    // FileMode.Create overwrites the reply package left by an earlier run.
                    using (FileStream fs = new FileStream(proxiesPackage, FileMode.Create))
                    {
                        proxyStream.CopyTo(fs);
                        fs.Close();
                    }
                    if (File.Exists(proxiesPackage))
                    {
                        // The files are unpacked into a Content folder next to the zip;
                        // UnpackContractAssemblies deletes that folder first, so it holds only
                        // this run's files.
                        var proxiesFolder = Path.Combine(Path.GetDirectoryName(proxiesPackage), UnpackFolderName);
                        this.UnpackContractAssemblies(proxiesPackage, proxiesFolder);

                        // Send blocks this thread until the delegate has run on the captured
                        // context, so project changes go through the automation object there, and
                        // the done state is set only after they finish.
                        this.synchronizationContext.Send(
                            c =>
                            {
                                this.AddFilesToProjects(proxiesFolder);
                                this.Message = WcfClientGenerator.UI.Resx.AppResources.doneMessage;
                                this.ProcessStatus = UI.ProcessStatus.Finished;
                                this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
                            }, null);
                    }
                }
            }
        }

        private Task<Stream> GenerateProxiesAsync(string contractsFileName, FileStream packageStream, WCGServiceClient client)
        {
            // Proxies of a kind are requested only when that kind has destination projects; for
            // example, an empty AsyncDestinationProjects list makes AsyncProxiesNeeded false.
            var generationArguments = new GenerationArguments()
            {
                AsyncContractsFileName = this.config.AsyncContractsFileName,
                AsyncProxiesFileName = this.config.AsyncProxiesFileName,
                ClientBaseName = this.config.ClientBaseName,
                ServiceContractsNamespace = this.config.ServiceContractsNamespace,
                SpecificUsings = null,
                SyncContractsFileName = this.config.SyncContractsFileName,
                SyncProxiesFileName = this.config.SyncProxiesFileName,
                ContractsAssemblyFileName = contractsFileName,
                AsyncProxiesNeeded = this.config.AsyncDestinationProjects.Count > 0,
                SyncProxiesNeeded = this.config.SyncDestinationProjects.Count > 0
            };
            // FromAsync turns the Begin/End pair into a Task: the arguments and the open package
            // stream go to BeginGenerateProxies, and EndGenerateProxies supplies the reply stream
            // as the result, so the package stream must stay open until the task ends.
            return Task<Stream>.Factory.FromAsync(
                client.BeginGenerateProxies,
                client.EndGenerateProxies,
                generationArguments,
                packageStream,
                null
                );
        }

        private void AddFilesToProjects(string destinationFolder)
        {
            var files = Directory.EnumerateFiles(destinationFolder);
            // Any open document whose name matches an unpacked file is closed without saving
            // before the files are added to projects.
            this.CloseOpenFiles(files.Select(path => Path.GetFileName(path)).ToList());
            foreach (string path in files)
            {
                this.AddFileToProjects(path);
            }
        }

        private void AddFilesToProjects(List<string> fileNames)
        {
            // The generated files sit in GenerationFolder.
            foreach (string fileName in fileNames)
            {
                // Names come from the generator's result and are routed by file name alone in
                // AddFileToProjects.
                this.AddFileToProjects(Path.Combine(this.config.GenerationFolder, fileName));
            }
        }

        private void AddFileToProjects(string path)
        {
            // Routing uses exact, case-sensitive file names and checks async names first, so a
            // name that equals both an async and a sync setting goes only to async projects; any
            // other file is ignored.
            if (this.IsAsyncProjectFile(path))
                this.AddFileToAsyncProjects(path);
            else if (this.IsSyncProjectFile(path))
                this.AddFileToSyncProjects(path);
        }

        private void AddFilesToProjects(List<string> projectNames, string filePath)
        {
            var projectInspector = new ProjectInspector(this.applicationObject);
            // Each configured project name is looked up through ProjectInspector, and the same
            // file path is added to every project found.
            projectNames.ForEach(projectName => projectInspector.AddFileToProject(projectInspector.FindProject(projectName), filePath));
        }

        private void AddFileToSyncProjects(string filePath)
        {
            // The count check skips the project lookup when no sync destination is configured.
            if (this.config.SyncDestinationProjects.Count > 0)
                this.AddFilesToProjects(this.config.SyncDestinationProjects, filePath);
        }

        private bool IsSyncProjectFile(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
            // Only the file name part is compared; for example, a path ending in
            // Content\Proxies.cs matches a SyncProxiesFileName of Proxies.cs.
            return (fileName == this.config.SyncContractsFileName
                || fileName == this.config.SyncProxiesFileName);
        }

        private void AddFileToAsyncProjects(string filePath)
        {
            if (this.config.AsyncDestinationProjects.Count > 0)
                this.AddFilesToProjects(this.config.AsyncDestinationProjects, filePath);
        }

        private bool IsAsyncProjectFile(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
            return (fileName == this.config.AsyncContractsFileName
                || fileName == this.config.AsyncProxiesFileName);
        }

        private WCGServiceClient GetServiceClient()
        {
            // NetTcpBinding in streamed mode lets the request and reply packages move as streams
            // rather than buffered messages; the reply size is capped by the configured
            // MaxReceivedMessageSize.
            var binding = new System.ServiceModel.NetTcpBinding();
            binding.MaxReceivedMessageSize = WcfClientGeneratorConfig.Instance.GeneratorServiceConfiguration.MaxReceivedMessageSize;
            binding.TransferMode = System.ServiceModel.TransferMode.Streamed;

            var address = new System.ServiceModel.EndpointAddress(this.config.GeneratorServiceUrl);
            return new WCGServiceClient(binding, address);
        }

        private void StartLocalGenerationProcess(string assemblyPath)
        {
            // Configure the contract inspector
            if (this.contractInspector == null)
            {
                // The inspector is created once and then reused; UnloadInspector clears it after
                // each analysis, so a later start builds a new domain.
                this.contractInspector = this.CreateInspector(assemblyPath
                    , "Dralemex.Code.AssemblyInspection.AssemblyOperationContractInspector2", AssemblyInspectionModule);
                // These handlers are detached in UnloadInspector before the inspector is disposed.
                this.contractInspector.ProgressChanged += this.OnContractInspectorProgressChanged;
                this.contractInspector.ProcessFinished += this.OnContractInspectorProcessFinished;
            }

            this.Message = WcfClientGenerator.UI.Resx.AppResources.processingMessage;
            this.ProcessStatus = UI.ProcessStatus.Analyzing;

            try
            {
                // The outcome of the analysis is handled in OnContractInspectorProcessFinished;
                // these catches cover only exceptions thrown by this call.
                this.contractInspector.GetInterfacesAsync(
                    this.config.ClientBaseName
                    , this.config.ServiceContractsNamespace);
            }
            catch (AggregateException)
            {
                this.Message = WcfClientGenerator.UI.Resx.AppResources.cancelledMessage;
                this.ProcessStatus = UI.ProcessStatus.Finished;
            }
            catch (OperationCanceledException ex)
            {
                this.Message = ex.Message;
                this.ProcessStatus = UI.ProcessStatus.Finished;
            }
        }

        private IOperationContractInspector CreateInspector(
            string contractsAssemblyPath
            , string inspectorTypeName
            , string inspectorAssemblyFileName
        )
        {
            // The new domain uses the add-in's own folder as its base, so the inspection module
            // and its dependencies load from there.
            var currentDirectory = this.ContractsInspectorAppDomainCodeBase;
            var assemblyPath = Path.Combine(currentDirectory, inspectorAssemblyFileName);
            var setup = new AppDomainSetup();
            setup.ApplicationBase = currentDirectory;
            // A separate domain lets the contracts assembly loaded for reflection be released by
            // unloading that domain after analysis.
            this.contractInspectorAppDomain = AppDomain.CreateDomain("CodeGenerationDomain", null, setup);
            // Registered on the add-in's own domain, so its failed loads are looked up in the
            // add-in folder; UnloadInspectorAppDomain removes it again.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            var name = AssemblyName.GetAssemblyName(assemblyPath);

            // Creates the inspector type inside the new domain, passing the contracts path as its
            // only constructor argument, and returns a proxy whose calls cross the domain
            // boundary.
            return (IOperationContractInspector)this.contractInspectorAppDomain.CreateInstanceFromAndUnwrap(
                assemblyPath
                , inspectorTypeName
                , false
                , BindingFlags.Default
                , null
                , new object[]{
                            contractsAssemblyPath
                          }
                , null
                , null
            );
        }

        private System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Probes the add-in folder for the requested simple name plus .dll; if that file
            // exists, its actual name replaces the requested one, so a copy on disk with a
            // different version still binds.
            var currentDirectory = this.ContractsInspectorAppDomainCodeBase;
            var name = new AssemblyName(args.Name);
            var path = string.Format(@"{0}\{1}.dll", currentDirectory, name.Name);
            if (File.Exists(path))
                name = AssemblyName.GetAssemblyName(path);

            // The load goes through the sender, which is the domain that raised the event.
            return ((AppDomain)sender).Load(name);
        }

        private string ContractsInspectorAppDomainCodeBase
        {
            get
            {
                // Folder of the assembly that defines this view model.
                return Path.GetDirectoryName(this.GetType().Assembly.Location);
            }
        }
        /// <summary>
        /// Holds the inspection domain from CreateInspector until UnloadInspectorAppDomain unloads
        /// it.
        /// </summary>
        private AppDomain contractInspectorAppDomain = null;

        private void UnloadInspector()
        {
            // Unloads the inspector without passing any namespaces on, so no generation follows.
            this.UnloadInspector(null, null);
        }

        private void UnloadInspector(IEnumerable<Namespace> namespaces, Exception exception)
        {
            // http://msdn.microsoft.com/en-us/library/system.appdomain.unload(v=vs.110).aspx
            if (this.contractInspector != null)
            {
                // Remove handlers
                this.contractInspector.ProgressChanged -= this.OnContractInspectorProgressChanged;
                this.contractInspector.ProcessFinished -= this.OnContractInspectorProcessFinished;

                // The inspector is disposed before its domain is unloaded, while the proxy can
                // still reach the remote object.
                this.contractInspector.Dispose();
                this.contractInspector = null;
            }

            try
            {
                // A one-shot 100 ms delay starts the unload on a pool thread instead of inline.
                // This lets the finishing callback raised by the inspector return before its
                // domain is torn down. Task.Delay keeps its timer rooted until it fires, also
                // when no continuation follows.
                Task task = new Task(this.UnloadInspectorAppDomain);
                Task.Delay(100).ContinueWith(c => task.Start());

                // After an error, or when namespaces is null, the domain is still unloaded but no
                // generation follows.
                if (exception == null)
                    task.ContinueWith(c =>
                        {
                            // Generation starts only after the unload task has run, so the
                            // template generator works after the inspection domain is gone.
                            if (namespaces != null)
                                this.CreateProxies(namespaces);
                        });
            }
            catch (Exception ex)
            {
                // Only failures while scheduling are caught here; exceptions raised inside the
                // unload or CreateProxies stay in their tasks.
                Debug.WriteLine(ex.Message);
            }
        }

        private void UnloadInspectorAppDomain()
        {
            // The resolver added in CreateInspector is removed on every unload, even when no
            // domain exists.
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
            if (this.contractInspectorAppDomain != null)
            {
                AppDomain.Unload(this.contractInspectorAppDomain);
                this.contractInspectorAppDomain = null;
            }
        }

        private void CreateProxies(IEnumerable<Namespace> namespaces)
        {
            this.ProcessStatus = UI.ProcessStatus.Generating;

            // The whole configuration reaches the generator as one XML string, alongside the
            // namespaces found by the inspector.
            var configurationContents = SerializationManager.XmlSerializeString(this.config);
            var generator = this.TemplateGenerator;
            generator.Configuration = configurationContents;
            generator.Namespaces = namespaces;
            // Progress bar maximum; each ProgressChanged event below adds one step toward it.
            this.ProgressStepLimit = generator.StepCount;
            generator.ProgressChanged += (sender, e) =>
            {
                this.Message = e.Message;
                this.CurrentProgressStep += 1;
            };
            generator.ProcessFinished += (sender, e) =>
            {
                // An error ends the run with its message; the status is set to Finished again
                // after the branches.
                if (e.Error != null)
                {
                    Debug.WriteLine(e.Error.Message);
                    this.Message = e.Error.Message;
                    this.ProcessStatus = UI.ProcessStatus.Finished;
                    this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
                }
                else if (e.GeneratedFiles != null)
                {
                    foreach (var key in e.GeneratedFiles.Keys)
                    {
                        Debug.WriteLine(key);
                        foreach (var file in e.GeneratedFiles[key])
                        {
                            Debug.WriteLine("  File: {0}, Size: {1}", file.FileName, file.FullPath != null ? file.FullPath.Length : 0);
                        }
                    }
                    this.Message = WcfClientGenerator.UI.Resx.AppResources.writingFilesMessage;
                    // Names are flattened across all groups and de-duplicated; for example, two
                    // groups that both list Proxies.cs yield one entry.
                    var generatedFiles = e.GeneratedFiles.Values.SelectMany(gf => gf.Select(f => f.FileName)).Distinct().ToList();
                    this.CloseOpenFiles(generatedFiles);

                    // Project changes run synchronously on the captured context; the done message
                    // follows only after they finish.
                    this.synchronizationContext.Send(state =>
                        {
                            this.AddFilesToProjects(generatedFiles);
                        }, null);
                    this.Message = WcfClientGenerator.UI.Resx.AppResources.doneMessage;
                    this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
                }
                // Reached on every finish, including a result that has neither an error nor any
                // files.
                this.ProcessStatus = UI.ProcessStatus.Finished;
            };
            generator.GenerateAsync();
        }

        private void CloseOpenFiles(List<string> fileNames)
        {
            fileNames.ForEach(fileName =>
            {
                Document doc = null;
                try
                {
                    // Documents.Item throws ArgumentException for a name that is not open, and
                    // that case is swallowed so the file is simply skipped; matching documents are
                    // closed and their unsaved edits are discarded.
                    doc = this.applicationObject.Documents.Item(fileName);
                }
                catch (ArgumentException)
                {
                }
                if (doc != null)
                    doc.Close(vsSaveChanges.vsSaveChangesNo);
            }
            );

        }

        private void PackContractAssemblies(string folderPath, string destinationPath)
        {
            // FileMode.Create replaces any earlier package at the destination.
            using (var package = Package.Open(destinationPath, FileMode.Create))
            {
                var directory = new DirectoryInfo(folderPath);
                // Only .dll files at the top of the folder are packed; subfolders and other files
                // such as .pdb or .config are left out.
                foreach (var file in directory.EnumerateFiles("*.dll"))
                {
                    // One part per file, named from the bare file name so that parts sit at the
                    // package root.
                    var filePath = String.Concat(@".\", Path.GetFileName(file.Name));
                    var uri = PackUriHelper.CreatePartUri(new Uri(filePath, UriKind.Relative));
                    // Parts get an empty content type and are compressed with the normal option.
                    var packagePart = package.CreatePart(uri, "", CompressionOption.Normal);
                    using (var fileStream = file.OpenRead())
                    using (var packageStream = packagePart.GetStream())
                    {
                        fileStream.CopyTo(packageStream);
                    }
                }
            }
        }

        private void UnpackContractAssemblies(string packagePath, string destinationFolder)
        {
            var directory = new DirectoryInfo(destinationFolder);
            // Earlier contents of the folder are deleted recursively, and the folder is then
            // created empty.
            if (directory.Exists)
                directory.Delete(true);
            directory.Create();

            // The root is given a trailing separator so the prefix test below cannot accept a
            // sibling folder; for example, a path under ContentX does not pass as being under
            // Content.
            var rootPath = Path.GetFullPath(directory.FullName);
            if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                rootPath += Path.DirectorySeparatorChar;

            using (var package = Package.Open(packagePath, FileMode.Open, FileAccess.Read))
            {
                // http://stackoverflow.com/a/11384272/179956
                foreach (var packagePart in package.GetParts())
                {
                    // Go through all the parts as usual
                    var filePath = packagePart.Uri.ToString().Trim(new char[] { '/' });
                    // Part URIs begin with '/', which the Trim removes (for example /Proxies.cs
                    // becomes Proxies.cs), so Combine treats the rest as relative to the root.
                    var destinationFilePath = Path.GetFullPath(Path.Combine(rootPath, filePath));
                    // A part whose resolved path falls outside the folder, for example through ..
                    // segments, is skipped rather than written.
                    if (!destinationFilePath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                        continue;
                    using (var stream = packagePart.GetStream(FileMode.Open, FileAccess.Read))
                    using (var output = File.Open(destinationFilePath, FileMode.Create, FileAccess.Write))
                    {
                        stream.CopyTo(output);
                    }
                }
            }
        }

        private void OnContractInspectorProcessFinished(object sender, ProgressResultEventArgs e)
        {
            // Both branches unload the inspection domain; only on success are the namespaces
            // passed on, and generation starts after the unload.
            if (e.Error != null)
            {
                this.UnloadInspector(null, e.Error);
                Debug.WriteLine(e.Error.Message);
                this.Message = e.Error.Message;
                this.ProcessStatus = UI.ProcessStatus.Finished;
                this.CloseText = WcfClientGenerator.UI.Resx.AppResources.close;
            }
            else
            {
                // Only the values of Namespaces are passed on, and they become the input of
                // CreateProxies.
                this.UnloadInspector(e.Namespaces.Values.AsEnumerable<Namespace>(), null);
            }
        }

        private void OnContractInspectorProgressChanged(object sender, ProgressEventArgs e)
        {
            // NotifyPropertyChanged already raises the change on the UI thread's context; the
            // current thread's own dispatcher would only run this inline.
            this.Message = e.Message;
        }
        #endregion
    }
}

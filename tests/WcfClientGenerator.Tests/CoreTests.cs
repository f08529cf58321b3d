/*
 * Exercises the contract inspector, the template generator, the file logger and the configuration
 * store against a built contracts assembly. CreateInspector loads the inspector into a separate
 * AppDomain and returns a proxy to it. The synchronous tests read that proxy's results directly.
 * The asynchronous tests subscribe an InspectionListener, whose reset events let a test wait for a
 * background run or hold it at a chosen point. FindGenerator locates the generator through MEF and
 * feeds it a serialized configuration plus the inspector's namespaces; the generation tests then
 * compile what it writes. Several tests poll files with short sleeps before asserting on their
 * text.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dralemex.Code.Contracts.EventArguments;
using Dralemex.Code.Contracts.Generation;
using Dralemex.Code.Contracts.Inspection;
using Dralemex.Code.Model;
using Dralemex.Util.Log;
using Microsoft.CSharp;
using WcfClientGenerator.Model.Common;
using WcfClientGenerator.Model.Config;
using Xunit;

namespace WcfClientGenerator.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Creates the inspector in its own AppDomain, as the add-in and the service do.
        /// </summary>
        internal static IOperationContractInspector CreateInspector(string contractsAssembly = null)
        {
            // ApplicationBase is the test bin folder, which becomes the probing base for
            // assemblies loaded into the new domain.
            AppDomain domain = AppDomain.CreateDomain("InspectorTests", null, new AppDomainSetup { ApplicationBase = TestPaths.BinFolder });
            // The inspector type is created from its dll by name and unwrapped to a proxy. Its
            // constructor gets the contracts assembly path: TestPaths.ContractsAssembly when none
            // is passed, or another path such as the broken one compiled below.
            return (IOperationContractInspector)domain.CreateInstanceFromAndUnwrap(
                Path.Combine(TestPaths.BinFolder, "Dralemex.Code.AssemblyInspection.dll"),
                "Dralemex.Code.AssemblyInspection.AssemblyOperationContractInspector2",
                false, BindingFlags.Default, null, new object[] { contractsAssembly ?? TestPaths.ContractsAssembly }, null, null);
        }

        /// <summary>
        /// Receives the inspector's events across the AppDomain boundary.
        /// </summary>
        private class InspectionListener : MarshalByRefObject
        {
            /// <summary>
            /// Progress texts in arrival order; adds take a lock on the list because callbacks may
            /// come from a thread other than the test's.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Set by OnFinished so a test can wait, with a timeout, for the end of a run.
            /// </summary>
            public readonly ManualResetEvent Finished = new ManualResetEvent(false);
            /// <summary>
            /// Set on the first progress event; the cancel test waits on it to know the run has
            /// started.
            /// </summary>
            public readonly ManualResetEvent Progressed = new ManualResetEvent(false);
            /// <summary>
            /// Starts signalled, so OnProgress returns at once. Resetting it makes each progress
            /// callback block until the test sets it again, which holds the run at a known point.
            /// </summary>
            public readonly ManualResetEvent Released = new ManualResetEvent(true);
            /// <summary>
            /// Arguments of the last finish event; tests read Error and Namespaces from it after
            /// Finished is set.
            /// </summary>
            public ProgressResultEventArgs Result;
            /// <summary>
            /// Counts finish events so the cancel test can check that exactly one was raised.
            /// </summary>
            public int FinishedCount;

            /// <summary>
            /// Records and signals before blocking, so a test woken by Progressed can act, for
            /// example cancel, while the run is paused inside this callback.
            /// </summary>
            public void OnProgress(object sender, ProgressEventArgs e)
            {
                lock (Messages) Messages.Add(e.Message);
                Progressed.Set();
                Released.WaitOne();
            }

            /// <summary>
            /// The count and Result are stored before Finished is set, so a test woken by Finished
            /// already finds both in place.
            /// </summary>
            public void OnFinished(object sender, ProgressResultEventArgs e)
            {
                Interlocked.Increment(ref FinishedCount);
                Result = e;
                Finished.Set();
            }
        }

        [Fact]
        public void GetInterfaces_ReadsServiceContractsOfEachNamespace()
        {
            IOperationContractInspector inspector = CreateInspector();
            // Synchronous call; the result is keyed by namespace name, with each entry holding
            // that namespace's contract interfaces.
            Dictionary<string, Namespace> namespaces = inspector.GetInterfaces("System.ServiceModel.ClientBase", "http://test/contracts");

            // Keys are sorted before comparing, so dictionary order plays no part in the check.
            Assert.Equal(new[] { "TestContracts.Catalog.Contracts", "TestContracts.Orders" }, namespaces.Keys.OrderBy(k => k));
            Interface orders = Assert.Single(namespaces["TestContracts.Orders"].Interfaces);
            Assert.Equal("IOrderService", orders.Name);
            Assert.Equal("http://test/contracts", orders.ServiceContractNamespace);
            // The two GetOrder overloads are expected to get distinct OverloadedName values,
            // GetOrder and GetOrderById, while Name stays GetOrder for both, as the next assertion
            // counts.
            Assert.Equal(new[] { "CancelOrder", "FindOrders", "GetOrder", "GetOrderById" }, orders.Methods.Select(m => m.OverloadedName).OrderBy(n => n));
            Assert.Equal(2, orders.Methods.Count(m => m.Name == "GetOrder"));
            Method find = orders.Methods.Single(m => m.Name == "FindOrders");
            Assert.Equal("System.Collections.Generic.List<TestContracts.Orders.Order>", find.ReturnType);
            // ParametersAsString gives each parameter's full type name followed by its name, here
            // for the single parameter.
            Assert.Equal("TestContracts.Orders.Order.Status status", find.ParametersAsString);
            Assert.Equal("void", orders.Methods.Single(m => m.Name == "CancelOrder").ReturnType);

            // A second call on the same inspector with another client base name must show that
            // name on the interfaces, so the name comes from this call and not the first.
            Interface again = Assert.Single(inspector.GetInterfaces("OtherClientBase", "http://test/contracts")["TestContracts.Orders"].Interfaces);
            Assert.Equal("OtherClientBase", again.ClientBaseName);
        }

        [Fact]
        public void GetInterfacesAsync_ReportsProgressThenResult()
        {
            IOperationContractInspector inspector = CreateInspector();
            InspectionListener listener = new InspectionListener();
            inspector.ProgressChanged += listener.OnProgress;
            inspector.ProcessFinished += listener.OnFinished;

            // The result comes through ProcessFinished, so the test waits on Finished with a
            // 30-second limit instead of reading a return value.
            inspector.GetInterfacesAsync("System.ServiceModel.ClientBase", "http://test/contracts");

            Assert.True(listener.Finished.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.Null(listener.Result.Error);
            Assert.Equal(2, listener.Result.Namespaces.Count);
            // Expects a progress message naming the IProductService interface.
            Assert.Contains("Processing interface: IProductService", listener.Messages);
        }

        [Fact]
        public void GetInterfacesAsync_ReportsACancelOnce()
        {
            IOperationContractInspector inspector = CreateInspector();
            InspectionListener listener = new InspectionListener();
            // Reset so the first progress callback blocks, pinning the run before it can finish on
            // its own.
            listener.Released.Reset();
            inspector.ProgressChanged += listener.OnProgress;
            inspector.ProcessFinished += listener.OnFinished;

            inspector.GetInterfacesAsync("System.ServiceModel.ClientBase", "http://test/contracts");
            // Once the run is held inside its first progress event, the cancel cannot race with a
            // normal finish.
            Assert.True(listener.Progressed.WaitOne(TimeSpan.FromSeconds(30)));
            inspector.CancelGetInterfaces();
            // Releases the paused callback so the run can go on and observe the cancel.
            listener.Released.Set();

            Assert.True(listener.Finished.WaitOne(TimeSpan.FromSeconds(30)));
            // A half-second grace period, so a second, late finish event would be counted before
            // the check.
            Thread.Sleep(500);
            Assert.Equal(1, listener.FinishedCount);
            // A cancel is expected to arrive as an OperationCanceledException in Error.
            Assert.IsType<OperationCanceledException>(listener.Result.Error);
        }

        [Fact]
        public void GetInterfacesAsync_ReportsAContractThatCantBeRead()
        {
            string missing = Path.Combine(TestPaths.NewFolder(), "Missing.dll");
            CompileSource(missing, "namespace Missing { public class Item { } }");
            string broken = Path.Combine(TestPaths.NewFolder(), "Broken.dll");
            // Broken.dll references a type from Missing.dll, and the two sit in different new
            // folders, so reading IBroken's Get return type needs an assembly outside Broken.dll's
            // folder.
            CompileSource(broken, "namespace Broken { [System.ServiceModel.ServiceContract] public interface IBroken { [System.ServiceModel.OperationContract] Missing.Item Get(); } }", missing);
            IOperationContractInspector inspector = CreateInspector(broken);
            InspectionListener listener = new InspectionListener();
            // Only the finish event matters here, so no progress handler is attached.
            inspector.ProcessFinished += listener.OnFinished;

            inspector.GetInterfacesAsync("System.ServiceModel.ClientBase", "http://test/contracts");

            Assert.True(listener.Finished.WaitOne(TimeSpan.FromSeconds(30)));
            // Only checks that Error is set, whatever exception type the failure produces.
            Assert.NotNull(listener.Result.Error);
        }

        private static void CompileSource(string outputAssembly, string source, params string[] references)
        {
            // System.dll and System.ServiceModel.dll are always added to the given references,
            // since the sources use ServiceContract attributes.
            var parameters = new CompilerParameters(references.Concat(new[] { "System.dll", "System.ServiceModel.dll" }).ToArray()) { OutputAssembly = outputAssembly };
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            // The compiler's errors become the failure message, so a bad source shows why it
            // failed.
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
        }

        /// <summary>
        /// One async and one sync destination project; the generation tests look up their results
        /// by these project names.
        /// </summary>
        internal static WcfClientConfiguration NewConfiguration(string generationFolder)
        {
            return new WcfClientConfiguration
            {
                Name = "Test",
                ClientBaseName = "System.ServiceModel.ClientBase",
                ServiceContractsNamespace = "http://test/contracts",
                GenerationFolder = generationFolder,
                AsyncDestinationProjects = new List<string> { "AsyncProject" },
                SyncDestinationProjects = new List<string> { "SyncProject" },
            };
        }

        private static ITemplateGenerator FindGenerator(WcfClientConfiguration configuration)
        {
            // MEF looks for the ITemplateGenerator export in the templates assembly;
            // GetExportedValue throws if it finds none or more than one.
            var container = new CompositionContainer(new AssemblyCatalog(TestPaths.TemplatesAssembly));
            ITemplateGenerator generator = container.GetExportedValue<ITemplateGenerator>();
            // The generator takes its configuration as an XML string rather than as the object.
            generator.Configuration = SerializationManager.XmlSerializeString(configuration);
            // A fresh inspector supplies the namespaces for the configured client base and
            // contracts namespace; only the dictionary's values are passed.
            generator.Namespaces = CreateInspector().GetInterfaces(configuration.ClientBaseName, configuration.ServiceContractsNamespace).Values;
            return generator;
        }

        private static void AssertCompiles(string folder, params string[] fileNames)
        {
            var parameters = new CompilerParameters(new[] { "System.dll", "System.ServiceModel.dll", "System.Runtime.Serialization.dll", TestPaths.ContractsAssembly })
            {
                // A random output name lets two compile calls in one test write into the same
                // folder without clashing.
                OutputAssembly = Path.Combine(folder, Path.GetRandomFileName() + ".dll")
            };
            // The contracts assembly is referenced so the generated code can resolve the contract
            // types.
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromFile(parameters, fileNames.Select(f => Path.Combine(folder, f)).ToArray());
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
        }

        [Fact]
        public void Generate_WritesFourFilesThatCompileWithTheContracts()
        {
            string folder = TestPaths.NewFolder();
            ITemplateGenerator generator = FindGenerator(NewConfiguration(folder));

            Dictionary<string, List<GeneratedFile>> files = generator.Generate();

            // Plain-named files go to AsyncProject and Sync-prefixed files to SyncProject,
            // matching the configuration's project lists.
            Assert.Equal(new[] { "ServiceReferenceContracts.cs", "ServiceReferenceProxies.cs" }, files["AsyncProject"].Select(f => f.FileName).OrderBy(n => n));
            Assert.Equal(new[] { "SyncServiceReferenceContracts.cs", "SyncServiceReferenceProxies.cs" }, files["SyncProject"].Select(f => f.FileName).OrderBy(n => n));
            Assert.All(files.Values.SelectMany(f => f), f => Assert.True(File.Exists(f.FullPath)));
            // Each pair is compiled on its own, so the async and sync output must each compile
            // without the other.
            AssertCompiles(folder, "ServiceReferenceContracts.cs", "ServiceReferenceProxies.cs");
            AssertCompiles(folder, "SyncServiceReferenceContracts.cs", "SyncServiceReferenceProxies.cs");
            Assert.Contains("Client(string endpointConfigurationName) : base(endpointConfigurationName)", File.ReadAllText(Path.Combine(folder, "ServiceReferenceProxies.cs")));

            string log = Path.Combine(folder, "WcfClientTemplateGenerator-log.txt");
            // Polls for up to about five seconds (50 × 100 ms) for the last expected entry before
            // the assertion below reads the log.
            for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).Contains("Generated Sync Proxies.")); i++)
                Thread.Sleep(100);
            Assert.Contains("Ending ServiceReferenceProxies.cs generation.", File.ReadAllText(log));
        }

        [Fact]
        public void Generate_WritesNoFileForAnEmptyProjectList()
        {
            string folder = TestPaths.NewFolder();
            WcfClientConfiguration configuration = NewConfiguration(folder);
            // An empty list, not null, is the case under test.
            configuration.SyncDestinationProjects = new List<string>();

            Dictionary<string, List<GeneratedFile>> files = FindGenerator(configuration).Generate();

            // A project kind with no destinations gets no key at all in the result.
            Assert.Equal(new[] { "AsyncProject" }, files.Keys);
            Assert.False(File.Exists(Path.Combine(folder, "SyncServiceReferenceProxies.cs")));
            Assert.True(File.Exists(Path.Combine(folder, "ServiceReferenceProxies.cs")));
        }

        [Fact]
        public void Generate_RunsAfterACancelledAsyncRun()
        {
            string folder = TestPaths.NewFolder();
            ITemplateGenerator generator = FindGenerator(NewConfiguration(folder));
            ManualResetEvent finished = new ManualResetEvent(false);
            // The handler lets the test wait for the cancelled run to end before starting a
            // synchronous one.
            generator.ProcessFinished += (sender, e) => finished.Set();
            // The run's tasks queue behind this one on the exclusive scheduler, so Cancel comes
            // before any of them starts and none of them writes a file.
            TaskScheduler exclusive = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;
            // Both calls run inside one exclusive task, and Wait returns once GenerateAsync has
            // queued its work and Cancel has been called.
            Task.Factory.StartNew(() => { generator.GenerateAsync(); generator.Cancel(); }, CancellationToken.None, TaskCreationOptions.None, exclusive).Wait();
            // The cancelled run must still raise ProcessFinished.
            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(30)));

            // A synchronous run on the same generator after the cancel must still produce both
            // sync files.
            Dictionary<string, List<GeneratedFile>> files = generator.Generate();

            Assert.Equal(2, files["SyncProject"].Count);
        }

        [Fact]
        public void Log_GoesOnAfterAMessageThatCantBeWritten()
        {
            string log = Path.Combine(TestPaths.NewFolder(), "log.txt");
            // A null path makes the next write fail; logging must keep working after that.
            FileLogger.LogFilePath = null;
            FileLogger.Log("Lost");
            // Gives the failed write time to happen before the path is set.
            Thread.Sleep(500);

            FileLogger.LogFilePath = log;
            FileLogger.Log("Kept");

            // Polls for up to about five seconds, since the entry may appear after Log returns.
            for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).Contains("Kept")); i++)
                Thread.Sleep(100);
            Assert.Contains("Kept", File.ReadAllText(log));
        }

        [Fact]
        public void Save_KeepsThePreviousFileAsBackup()
        {
            // The file Save is expected to write in the bin folder; the test deletes it at the end
            // so later runs start without it.
            string configFile = Path.Combine(TestPaths.BinFolder, "WcfClientGeneratorConfig.v2.config");
            WcfClientGeneratorConfig first = new WcfClientGeneratorConfig();
            first.ClientConfigurations.Add(NewConfiguration("first"));
            WcfClientGeneratorConfig.Save(first);
            // CurrentConfiguration is set explicitly so the test can check that it survives the
            // save.
            WcfClientGeneratorConfig second = new WcfClientGeneratorConfig { CurrentConfiguration = 0 };
            second.ClientConfigurations.Add(NewConfiguration("second"));

            WcfClientGeneratorConfig.Save(second);

            WcfClientGeneratorConfig saved = WcfClientGeneratorConfig.Instance;
            Assert.Equal("second", Assert.Single(saved.ClientConfigurations).GenerationFolder);
            Assert.Equal(0, saved.CurrentConfiguration);
            // The .bak beside the config file must hold the first save's content.
            Assert.Contains("<generationFolder>first</generationFolder>", File.ReadAllText(Path.ChangeExtension(configFile, ".bak")));
            File.Delete(configFile);
        }

        [Fact]
        public void ConfigurationText_RoundTripsAndRejectsBadText()
        {
            WcfClientConfiguration configuration = NewConfiguration("folder");

            // ToString and FromString are expected to round-trip a valid configuration.
            WcfClientConfiguration copy = WcfClientConfiguration.FromString(configuration.ToString());

            Assert.Equal(configuration.ToString(), copy.ToString());
            Assert.Equal(new[] { "SyncProject" }, copy.SyncDestinationProjects);
            // Truncated XML is expected to give null.
            Assert.Null(WcfClientConfiguration.FromString("<clientConfiguration><name>"));
        }
    }
}

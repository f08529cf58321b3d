/*
 * Hosts WCGService in-process over net.tcp on a free loopback port and drives it two ways: through
 * the add-in's code generation view model, and directly through WCGServiceClient. xUnit creates a
 * new instance per test, so each test gets its own host, which Dispose aborts. A CallLogger
 * endpoint behavior records Busy and Idle events into calls for the tests to check.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using WcfCGServices.Library;
using WcfCGServicesHost;
using WcfClientGenerator.UI.ViewModel;
using WcfClientGenerator.UI.WcfCGServices;
using Xunit;

namespace WcfClientGenerator.Tests
{
    public class ServiceTests : IDisposable
    {
        private readonly ServiceHost host;
        private readonly string address;
        private readonly List<string> calls = new List<string>();

        /// <summary>
        /// Hosts WCGService on this machine as the tray host's StartServices does.
        /// </summary>
        public ServiceTests()
        {
            // Binding to port 0 lets the OS pick a free port, which is read back and released for
            // the host to use.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.address = string.Format("net.tcp://localhost:{0}/WcgService", ((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();

            this.host = new ServiceHost(typeof(WCGService), new Uri(this.address));
            ServiceEndpoint endpoint = this.host.AddServiceEndpoint(typeof(WcfCGServices.Library.IWCGService), NewBinding(), "");
            // Replaces the default behaviors with one ServiceBehaviorAttribute: calls run
            // concurrently, off any synchronization context, and faults carry exception details.
            this.host.Description.Behaviors.Clear();
            this.host.Description.Behaviors.Add(new ServiceBehaviorAttribute
            {
                UseSynchronizationContext = false,
                ConcurrencyMode = ConcurrencyMode.Multiple,
                IncludeExceptionDetailInFaults = true,
            });
            CallLogger callLogger = new CallLogger();
            // Handlers append in order, so a test can compare the exact Busy/Idle sequence.
            callLogger.Busy += (sender, e) => this.calls.Add("Busy");
            callLogger.Idle += (sender, e) => this.calls.Add("Idle");
            endpoint.Behaviors.Add(new CallLoggingEndpointBehavior(callLogger));
            this.host.Open();
        }

        private static NetTcpBinding NewBinding()
        {
            // Streamed transfer with a 64 MB limit (67108864 = 64 × 1024 × 1024); the client uses
            // the same binding, so both ends agree.
            return new NetTcpBinding { MaxReceivedMessageSize = 67108864, TransferMode = TransferMode.Streamed };
        }

        public void Dispose()
        {
            // Abort tears the host down without waiting for open sessions to close.
            this.host.Abort();
        }

        [Fact]
        public void StartProcess_GeneratesThroughTheService()
        {
            AddinTests.Solution solution = new AddinTests.Solution();
            solution.Configuration.UseGeneratorService = true;
            solution.Configuration.GeneratorServiceUrl = this.address;

            CodeGenerationViewModel viewModel = solution.Generate();

            solution.AssertGeneratedIntoProjects(viewModel);
            // Exactly one Busy followed by one Idle is expected for the single generation.
            Assert.Equal(new[] { "Busy", "Idle" }, this.calls);
        }

        [Fact]
        public void GenerateProxies_RefusesAnAssemblyOutsideThePackage()
        {
            string tempFolder = ConfigurationManager.AppSettings["TempFolder"];
            // tmp.* folders are counted before the call, so the test can check afterwards that
            // none is left behind.
            int folders = Directory.GetDirectories(tempFolder, "tmp.*").Length;
            WCGServiceClient client = new WCGServiceClient(NewBinding(), new EndpointAddress(this.address));
            // The file name climbs out of the package folder with ../, which the service must
            // refuse.
            GenerationArguments arguments = new GenerationArguments
            {
                ContractsAssemblyFileName = "../TestContracts.dll",
                ClientBaseName = "System.ServiceModel.ClientBase",
                ServiceContractsNamespace = "http://test/contracts",
                AsyncProxiesNeeded = true,
            };

            using (Stream package = File.OpenRead(TestPaths.ContractsAssembly))
                Assert.ThrowsAny<FaultException>(() => client.GenerateProxies(arguments, package));

            // An unchanged count means the refused call left no temp folder.
            Assert.Equal(folders, Directory.GetDirectories(tempFolder, "tmp.*").Length);
        }
    }
}

/*
 * Turns a zipped package of assemblies received over WCF into a zip of generated C# proxy files.
 * Each request gets a fresh temporary folder, where the package is unpacked. A contracts assembly
 * in that folder is inspected inside a separate AppDomain, and the resulting namespaces go to a
 * MEF-imported template generator together with an XML-serialized configuration. The generated .cs
 * files are then packed and returned as an open stream. The constructor composes the MEF container
 * so the generator exists before any request. Per-request cleanup (response stream, temp folder,
 * inspector domain and resolve handler) runs after the request's work, some of it deferred until
 * WCF has finished the operation.
 */
using System;
using System.IO;
using System.Web.Hosting;
using System.Configuration;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting;

using System.IO.Packaging;

using WcfCGServices.Contracts.Messages;
using WcfCGServices.Contracts.Data;

using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using Dralemex.Code.Contracts.Generation;

using Dralemex.Code.Model;

using System.ServiceModel;
using Dralemex.Code.Contracts.Inspection;
using System.Threading;
using System.Security.Policy;
using System.Threading.Tasks;

namespace WcfCGServices.Library
{
    public class WCGService : IWCGService, IDisposable
    {
        /// <summary>
        /// Filled by MEF in InitializeContainer; GenerateProxies must set Namespaces and
        /// Configuration on it before calling Generate.
        /// </summary>
        [Import]
        public ITemplateGenerator TemplateGenerator { get; set; }
        private const string TemplatesFolder = "~/Content/Templates";
        private const string InspectorFolder = "~/Content/Inspector";
        private const string ReceivedPackageFileName = "_package.zip";
        private const string ProxiesPackageFileName = "_proxies.zip";
        private const string PackageFolderPrefix = "tmp.";

        private const string SyncProxiesProjectName = "SyncProject";
        private const string AsyncProxiesProjectName = "AsyncProject";

        /// <summary>
        /// Read from app settings on every access; GenerateProxies appends a random name to it, so
        /// each request works in its own subfolder.
        /// </summary>
        private string TempFolder
        {
            get { return ConfigurationManager.AppSettings["TempFolder"]; }
        }

        private string TemplatesFolderPath
        {
            get { return GetAbsoluteSubfolder(TemplatesFolder); }
        }

        private string InspectorFolderPath
        {
            get { return GetAbsoluteSubfolder(InspectorFolder); }
        }

        /// <summary>
        /// Inside a web host, MapPath resolves the "~" path against the application root. Otherwise
        /// the first two characters are dropped and slashes are turned around:
        /// "~/Content/Templates" becomes "Content\Templates", combined with the folder of the
        /// executing assembly. The input must therefore start with "~/".
        /// </summary>
        private static string GetAbsoluteSubfolder(string relativeSubfolder)
        {
            string absoluteSubfolder = null;
            if (HostingEnvironment.IsHosted)
                absoluteSubfolder = HostingEnvironment.MapPath(relativeSubfolder);
            else
            {
                //assuming executing folder is \bin\ subfolder. Relative urls start with ~ (so ~\MySubfolder\ must transform to \MyFolder\MySubfolder\)
                string baseFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string safeRelativeSubfolder  = relativeSubfolder.Substring(2).Replace('/', '\\');
                absoluteSubfolder = Path.Combine(baseFolder, safeRelativeSubfolder);
            }

            return absoluteSubfolder;
        }

        private CompositionContainer container = null;

        /// <summary>
        /// The same folder is the ApplicationBase of the inspector domain and the folder probed by
        /// OnAssemblyResolve.
        /// </summary>
        private string ContractsInspectorAppDomainCodeBase 
        {   
            get 
            { 
                return InspectorFolderPath; 
            } 
        }

        /// <summary>
        /// Creates a new AppDomain rooted at the inspector folder and instantiates
        /// inspectorTypeName from the inspector assembly there, passing the contracts assembly path
        /// to its constructor. The result is a cross-domain proxy cast to the interface. The domain
        /// is kept in contractInspectorAppDomain so UnloadInspectorAppDomain can unload it later.
        /// </summary>
        private IOperationContractInspector CreateInspector(string contractsAssemblyPath, string inspectorTypeName, string inspectorAssemblyFileName)
        {
            string inspectorFolderFullPath = ContractsInspectorAppDomainCodeBase;
            string inspectorFullPath = Path.Combine(inspectorFolderFullPath, inspectorAssemblyFileName);

            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = inspectorFolderFullPath
            };

            contractInspectorAppDomain = AppDomain.CreateDomain("CodeGenerationDomain", null, setup);

            // Added once per request and removed in UnloadInspectorAppDomain, so adds and removals
            // stay paired.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            AssemblyName name = AssemblyName.GetAssemblyName(inspectorFullPath);

            return (IOperationContractInspector)contractInspectorAppDomain.CreateInstanceFromAndUnwrap(inspectorFullPath, inspectorTypeName, false, BindingFlags.Default, null, new object[] { contractsAssemblyPath }, null, null);
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.Contains("XmlSerializers"))
                return null;

            string inspectorFolderFullPath = ContractsInspectorAppDomainCodeBase;
            AssemblyName assemblyName = new AssemblyName(args.Name);

            string assemblyInspectorFullPath = String.Format(@"{0}\{1}.dll", inspectorFolderFullPath, assemblyName.Name);
            if (File.Exists(assemblyInspectorFullPath))
                assemblyName = AssemblyName.GetAssemblyName(assemblyInspectorFullPath);

            return ((AppDomain)sender).Load(assemblyName);
        }

        private AppDomain contractInspectorAppDomain = null;

        /// <summary>
        /// Disposes the proxy and nulls the caller's variable through ref. It then starts
        /// UnloadInspectorAppDomain on a task about 100 ms later, so the unload runs off the
        /// calling thread after this method returns.
        /// </summary>
        private void UnloadInspector(ref IOperationContractInspector contractInspector)
        {
            if (contractInspector != null)
            {
                contractInspector.Dispose();
                contractInspector = null;
            }

            try
            {
                var task = new Task(UnloadInspectorAppDomain);
                // Task.Delay keeps its timer rooted until it fires, so the unload always starts.
                Task.Delay(100).ContinueWith(_ => task.Start());
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Detaches the resolve handler before unloading, so the current domain no longer probes
        /// the inspector folder once the domain is gone.
        /// </summary>
        private void UnloadInspectorAppDomain()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
            if (contractInspectorAppDomain != null)
            {
                AppDomain.Unload(contractInspectorAppDomain);
                contractInspectorAppDomain = null;
            }
        }

        public GenerationResponse GenerateProxies(GenerationRequest request)
        {
            var response = new GenerationResponse();
            if (ValidateRequest(request))
            {
                // A random file name makes the folder unique; the delete below only matters if
                // that name already exists.
                string tempPath = Path.Combine(TempFolder, PackageFolderPrefix + Path.GetRandomFileName());
                string assemblyFilePath = Path.Combine(tempPath, request.Arguments.ContractsAssemblyFileName);
                // Checked before anything is written. A file name such as "..\x.dll" would resolve
                // outside tempPath and is rejected here.
                if (!IsPathInsideFolder(assemblyFilePath, tempPath))
                    throw new ArgumentException("The contracts assembly file name must refer to a file contained in the received package.");

                if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true);
                Directory.CreateDirectory(tempPath);

                // Registered as soon as the folder exists, so a failing request removes it too.
                FileStream proxiesPackageStream = null;
                // OperationCompleted fires after WCF has finished the operation, so the response
                // stream is closed only once it has been read. Deletion failures are only logged.
                // The handler captures proxiesPackageStream, which stays null until the end of a
                // successful request.
                OperationContext.Current.OperationCompleted += (sender, e) =>
                {
                    if (proxiesPackageStream != null) proxiesPackageStream.Close();
                    if (Directory.Exists(tempPath))
                    {
                        try
                        {
                            Directory.Delete(tempPath, true);
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine(ex.StackTrace);
                        }
                    }
                };

                string receivedPackagePath = Path.Combine(tempPath, ReceivedPackageFileName);
                using (var destinationStream = File.Open(receivedPackagePath, FileMode.Create, FileAccess.Write))
                {
                    // The incoming stream is saved to disk so UnpackAssemblies can open it as a
                    // package file.
                    request.RequestData.CopyTo(destinationStream);
                    destinationStream.Close();
                }
                
                UnpackAssemblies(receivedPackagePath, tempPath);
                
                
                
                IOperationContractInspector contractInspector = null;
                Dictionary<string, Namespace> namespaces;
                try
                {
                    contractInspector = CreateInspector(assemblyFilePath, "Dralemex.Code.AssemblyInspection.AssemblyOperationContractInspector2", "Dralemex.Code.AssemblyInspection.dll");
                    // The dictionary keys are not used further; only its values go to the
                    // generator.
                    namespaces = contractInspector.GetInterfaces(request.Arguments.ClientBaseName, request.Arguments.ServiceContractsNamespace);
                }
                finally
                {
                    // Also when the assembly can't be inspected, so the domain and the resolve
                    // handler are released.
                    UnloadInspector(ref contractInspector);
                }

                // An inspection failure propagates from the try above, so this line only runs when
                // namespaces was assigned.
                TemplateGenerator.Namespaces = namespaces.Values.AsEnumerable();

                // Each destination project list holds the single fixed project name when its flag
                // is set, and is empty otherwise.
                WcfClientGenerator.Model.Config.WcfClientConfiguration config = new WcfClientGenerator.Model.Config.WcfClientConfiguration
                {
                    AsyncContractsFileName = request.Arguments.AsyncContractsFileName,
                    AsyncProxiesFileName = request.Arguments.AsyncProxiesFileName,
                    SyncContractsFileName = request.Arguments.SyncContractsFileName,
                    SyncProxiesFileName = request.Arguments.SyncProxiesFileName,
                    ServiceContractsNamespace = request.Arguments.ServiceContractsNamespace,
                    ClientBaseName = request.Arguments.ClientBaseName,
                    SpecificUsings = request.Arguments.SpecificUsings,

                    GenerationFolder = tempPath,

                    AsyncDestinationProjects = (request.Arguments.AsyncProxiesNeeded) ? new List<string>(new string[] { AsyncProxiesProjectName }) : new List<string>(),
                    SyncDestinationProjects = (request.Arguments.SyncProxiesNeeded) ? new List<string>(new string[] { SyncProxiesProjectName }) : new List<string>(),
                };

                // The generator takes its configuration as an XML string. GenerationFolder points
                // at tempPath, so its output lands where PackResult looks for .cs files.
                TemplateGenerator.Configuration = WcfClientGenerator.Model.Common.SerializationManager.XmlSerializeString(config);
                TemplateGenerator.Generate();


                string proxiesPackagePath = Path.Combine(tempPath, ProxiesPackageFileName);
                PackResult(tempPath, proxiesPackagePath);

                // Not disposed here; the OperationCompleted handler closes it.
                proxiesPackageStream = File.OpenRead(proxiesPackagePath);
                response.ResponseData = proxiesPackageStream;
            }
            return response;
        }

        private bool ValidateRequest(GenerationRequest request)
        {
            // Only null checks; the Arguments fields are used unchecked by GenerateProxies.
            return request != null && request.RequestData != null;
        }

        /// <summary>
        /// Both paths are normalized first. Example: folder "C:\t\tmp.ab" becomes "C:\t\tmp.ab\",
        /// and path "C:\t\tmp.ab\..\x.dll" becomes "C:\t\x.dll", which fails. The appended
        /// separator keeps a sibling such as "C:\t\tmp.abc\x" from passing as inside "tmp.ab". The
        /// comparison is ordinal and ignores case.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Each part's URI, with leading and trailing slashes trimmed, becomes a path under
        /// destinationFolder. A part resolving outside that folder aborts the unpack with
        /// InvalidDataException; parts written before it stay on disk. Existing files of the same
        /// name are overwritten.
        /// </summary>
        private void UnpackAssemblies(string packagePath, string destinationFolder)
        {
            using (var package = System.IO.Packaging.Package.Open(packagePath, FileMode.Open, FileAccess.Read))
            {
                foreach (PackagePart part in package.GetParts())
                {
                    string partName = part.Uri.ToString().Trim(new char[] { '/' });
                    string partPath = Path.Combine(destinationFolder, partName);
                    if (!IsPathInsideFolder(partPath, destinationFolder))
                        throw new InvalidDataException("The package contains a part outside of its destination folder.");
                    using (var partStream = part.GetStream(FileMode.Open, FileAccess.Read))
                    {
                        using (var destinationStream = File.Open(partPath, FileMode.Create, FileAccess.Write))
                        {
                            partStream.CopyTo(destinationStream);
                            destinationStream.Close();
                        }
                    }
                }
                package.Close();
            }
        }

        /// <summary>
        /// Only top-level *.cs files are packed, so the received package and unpacked assemblies in
        /// the same folder are not returned. Each file becomes one part named after the file, with
        /// an empty content type and normal compression. The destination file is created anew.
        /// </summary>
        private void PackResult(string folderPath, string destinationPath)
        {

            using (var resultPackage = Package.Open(destinationPath, FileMode.Create))
            {
                var directory = new DirectoryInfo(folderPath);
                foreach (var file in directory.EnumerateFiles("*.cs"))
                {
                    string resultFilePath = ".\\" + Path.GetFileName(file.Name);
                    Uri resultPartUri = PackUriHelper.CreatePartUri(new Uri(resultFilePath, UriKind.Relative));
                    PackagePart resultPart = resultPackage.CreatePart(resultPartUri, "", CompressionOption.Normal);
                    using (var fileStream = file.OpenRead())
                    using (var destinationStream = resultPart.GetStream())
                    {
                        fileStream.CopyTo(destinationStream);
                    }
                }
            }
        }

        public void Dispose()
        {
            if (container != null)
            {
                container.Dispose();
                container = null;
            }
        }

        /// <summary>
        /// The directory catalog covers the templates folder, and composing a batch holding this
        /// instance fills the TemplateGenerator import. MEF throws if the folder offers no matching
        /// export, or more than one.
        /// </summary>
        private void InitializeContainer()
        {
            string path = TemplatesFolderPath;
            var catalog = new DirectoryCatalog(path);
            container = new CompositionContainer(catalog);

            CompositionBatch batch = new CompositionBatch();
            batch.AddPart(this);

            try
            {
                container.Compose(batch);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                container.Dispose();
                container = null;
                // Without a template generator no request can be served, so the failure is the
                // caller's answer.
                throw;
            }
        }

        /// <summary>
        /// Composition runs here, so constructing the service fails outright when the template
        /// generator can't be loaded.
        /// </summary>
        public WCGService()
        {
            InitializeContainer();
        }
    }
}

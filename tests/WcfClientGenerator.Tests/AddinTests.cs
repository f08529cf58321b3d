/*
 * Runs the add-in end to end against a StandInDte solution built over real folders. The nested
 * Solution class builds the projects and a WcfClientConfiguration that points at them. It runs
 * CodeGenerationViewModel's start command, waits for it to finish, and then checks that the
 * generated files exist on disk and were added to the destination projects. The tests cover local
 * generation, an invalid generator service URL, and ProjectInspector's search through solution
 * folders.
 */
using System;
using System.IO;
using System.Resources;
using System.Threading;
using Dralemex.Code.Inspection;
using EnvDTEStandIn;
using WcfClientGenerator.Model.Config;
using WcfClientGenerator.UI;
using WcfClientGenerator.UI.ViewModel;
using Xunit;

namespace WcfClientGenerator.Tests
{
    public class AddinTests
    {
        /// <summary>
        /// A stand-in solution: the tests' contracts project inside a solution folder, and one
        /// async and one sync destination project in a new folder.
        /// </summary>
        internal class Solution
        {
            public readonly StandInDte Dte = new StandInDte();
            /// <summary>
            /// Holds this instance's destination projects and its generation folder.
            /// </summary>
            public readonly string Folder = TestPaths.NewFolder();
            public readonly StandInProject AsyncProject;
            public readonly StandInProject SyncProject;
            public readonly WcfClientConfiguration Configuration;

            public Solution()
            {
                // The contracts project is taken as two levels above the assembly's folder. For an
                // assembly in TestContracts/bin/Debug, this gives
                // TestContracts/TestContracts.csproj and an output path of bin/Debug.
                string contractsOutput = Path.GetDirectoryName(TestPaths.ContractsAssembly);
                string contractsProject = Path.Combine(contractsOutput, "..", "..", "TestContracts.csproj");
                string outputPath = Path.Combine("bin", Path.GetFileName(contractsOutput));
                // Placed inside the Contracts solution folder, so finding it means descending into
                // the folder's items.
                this.Dte.AddProject(new StandInSolutionFolder("Contracts", new StandInProject(contractsProject, outputPath, "TestContracts.dll")));
                this.AsyncProject = this.NewProject("AsyncClient");
                this.SyncProject = this.NewProject("SyncClient");

                this.Configuration = CoreTests.NewConfiguration(Path.Combine(this.Folder, "generated"));
                Directory.CreateDirectory(this.Configuration.GenerationFolder);
                this.Configuration.ContractsProjectName = "TestContracts";
                this.Configuration.TemplatesAssemblyCodeBase = TestPaths.TemplatesAssembly;
                this.Configuration.AsyncDestinationProjects = new System.Collections.Generic.List<string> { "AsyncClient" };
                this.Configuration.SyncDestinationProjects = new System.Collections.Generic.List<string> { "SyncClient" };
            }

            private StandInProject NewProject(string name)
            {
                string projectFile = Path.Combine(this.Folder, name, name + ".csproj");
                Directory.CreateDirectory(Path.GetDirectoryName(projectFile));
                // A minimal SDK project file, so the .csproj exists on disk beside the files
                // generated into its folder.
                File.WriteAllText(projectFile, "<Project Sdk=\"Microsoft.NET.Sdk\" />");
                StandInProject project = new StandInProject(projectFile, "bin", name + ".dll");
                this.Dte.AddProject(project);
                return project;
            }

            /// <summary>
            /// Runs the view model as the generation window does, on a context like the UI's.
            /// </summary>
            public CodeGenerationViewModel Generate()
            {
                // A plain SynchronizationContext posts its callbacks to the thread pool, so work
                // the view model posts back runs without a UI dispatcher.
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                CodeGenerationViewModel viewModel = new CodeGenerationViewModel(this.Configuration, this.Dte);
                viewModel.StartProcessCommand.Execute(null);
                // Polls up to 600 times at 100 ms intervals, about 60 seconds. On timeout it
                // returns the unfinished view model, and the assertions then fail.
                for (int i = 0; i < 600 && viewModel.ProcessStatus != ProcessStatus.Finished; i++)
                    Thread.Sleep(100);
                return viewModel;
            }

            public void AssertGeneratedIntoProjects(CodeGenerationViewModel viewModel)
            {
                Assert.Equal(Resource("doneMessage"), viewModel.Message);
                // The async project gets the plain names and the sync project the Sync-prefixed
                // ones; each file must exist on disk and be an item of its project.
                foreach (string fileName in new[] { "ServiceReferenceContracts.cs", "ServiceReferenceProxies.cs" })
                {
                    Assert.True(File.Exists(Path.Combine(this.Folder, "AsyncClient", fileName)));
                    Assert.Contains(fileName, this.AsyncProject.ItemNames);
                }
                foreach (string fileName in new[] { "SyncServiceReferenceContracts.cs", "SyncServiceReferenceProxies.cs" })
                {
                    Assert.True(File.Exists(Path.Combine(this.Folder, "SyncClient", fileName)));
                    Assert.Contains(fileName, this.SyncProject.ItemNames);
                }
            }
        }

        internal static string Resource(string name)
        {
            // Reads the add-in's own resource strings, so the assertions follow whatever text the
            // view model shows.
            return new ResourceManager("WcfClientGenerator.UI.Resx.AppResources", typeof(CodeGenerationViewModel).Assembly).GetString(name);
        }

        [Fact]
        public void StartProcess_GeneratesLocallyIntoTheDestinationProjects()
        {
            Solution solution = new Solution();
            // Opened before generation; the test then expects this document to have been closed.
            solution.Dte.OpenDocument(Path.Combine(solution.Folder, "AsyncClient", "ServiceReferenceProxies.cs"));

            CodeGenerationViewModel viewModel = solution.Generate();

            solution.AssertGeneratedIntoProjects(viewModel);
            Assert.False(solution.Dte.IsDocumentOpen("ServiceReferenceProxies.cs"));
        }

        [Fact]
        public void StartProcess_RejectsAMalformedServiceUrlBeforeSendingAnything()
        {
            Solution solution = new Solution();
            solution.Configuration.UseGeneratorService = true;
            // The colon after the scheme is missing, so the URL is malformed.
            solution.Configuration.GeneratorServiceUrl = "net.tcp//no host";

            CodeGenerationViewModel viewModel = solution.Generate();

            Assert.Equal(ProcessStatus.Finished, viewModel.ProcessStatus);
            Assert.Equal(Resource("invalidGeneratorServiceUrlMessage"), viewModel.Message);
            Assert.Equal(Resource("close"), viewModel.CloseText);
            // Nothing may be written to the generation folder when the URL is rejected.
            Assert.Empty(Directory.GetFiles(solution.Configuration.GenerationFolder));
        }

        [Fact]
        public void ProjectInspector_LooksInsideSolutionFolders()
        {
            Solution solution = new Solution();
            ProjectInspector inspector = new ProjectInspector(solution.Dte);

            Assert.Equal("TestContracts", inspector.FindProject("TestContracts").Name);
            Assert.True(inspector.HasOutputFile("TestContracts"));
            // The solution folder itself is not listed, and the projects come in the order they
            // were added.
            Assert.Equal(new[] { "TestContracts", "AsyncClient", "SyncClient" }, inspector.GetSolutionProjects());
        }
    }
}

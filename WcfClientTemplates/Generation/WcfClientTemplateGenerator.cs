/*
 * Generates WCF client source files from a code model. The XML configuration string set through
 * Configuration gives the output folder, four file names and the destination projects, and
 * Namespaces supplies the model. Generate or GenerateAsync then starts four tasks that each build
 * one file (async contracts, async proxies, sync contracts, sync proxies) by rendering every
 * namespace through a template in parallel and writing a usings header followed by those chunks.
 * Each written file is recorded in a shared per-project bag, which is copied into plain lists for
 * the caller or for the ProcessFinished event. Both properties must be set first; otherwise
 * Generate returns null and GenerateAsync does nothing.
 */
namespace WcfClientTemplates.Generation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using WcfClientGenerator.Model.Common;
    using WcfClientGenerator.Model.Config;
    using Dralemex.Code.Contracts.Generation;
    using Dralemex.Code.Model;
    using Dralemex.Util.Log;
    using WcfClientTemplates.Templates;
    using Dralemex.Code.Contracts;
    using Dralemex.Code.Contracts.EventArguments;
    using System.Collections.Concurrent;

    /// <summary>
    /// Exported through MEF under the ITemplateGenerator contract, so a host that composes parts
    /// can discover this generator by that interface.
    /// </summary>
    [Export(typeof(ITemplateGenerator))]
    /// <summary>
    /// Class that generates WCF Client from any Model
    /// </summary>
    public class WcfClientTemplateGenerator : ITemplateGenerator
    {
        /// <summary>
        /// Written into the configured generation folder once Configuration is set.
        /// </summary>
        private const string LOG_FILE_NAME = "WcfClientTemplateGenerator-log.txt";

        public event EventHandler<ProgressEventArgs> ProgressChanged;
        public event EventHandler<GenerationResultEventArgs> ProcessFinished;

        /// <summary>
        /// Held as a list so the templates can index single namespaces by position.
        /// </summary>
        private List<Namespace> namespaces = null;
        private int stepCount = 0;
        private WcfClientConfiguration configuration = null;
        /// <summary>
        /// Replaced at the start of every run, so Cancel only reaches the run in progress.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = null;
        /// <summary>
        /// Keyed by destination project; the keys are seeded only in the Configuration setter, and
        /// the concurrent bags let the four generation tasks add files at the same time.
        /// </summary>
        private Dictionary<String, ConcurrentBag<GeneratedFile>> generatedFiles = null;

        public WcfClientTemplateGenerator() { }

        /// <summary>
        /// Stablishes the file configuration of the generator to use for generating the File.
        /// </summary>
        /// <value>
        /// The configuration where "C" configuration is:
        /// <?xml version="1.0" encoding="utf-8" ?> 
        ///<configuration>
        ///<generationFolder>"A"</generationFolder> 
        ///<asyncContractsFileName>"B"</asyncContractsFileName> 
        ///<asyncProxiesFileName>"C"</asyncProxiesFileName> 
        ///<syncContractsFileName>"D"</syncContractsFileName> 
        ///<syncProxiesFileName>"E"</syncProxiesFileName> 
        ///<specificUsings xsi:nil="true" />
        ///<asyncDestinationProjects>
        ///<string>"F"</string> 
        ///</asyncDestinationProjects>
        ///<syncDestinationProjects>
        ///<string>"G"</string> 
        ///</syncDestinationProjects>
        ///</configuration> 
        ///</value>
        public string Configuration
        {
            set
            {
                // A null result leaves the dictionary and log path from any earlier configuration
                // untouched.
                configuration = (WcfClientConfiguration)SerializationManager.XmlDeserializeString(value, typeof(WcfClientConfiguration));

                if (configuration != null)
                {
                    // A project listed in both the async and sync lists gets one shared bag, so it
                    // later receives files from both kinds of generation.
                    generatedFiles = new Dictionary<string, ConcurrentBag<GeneratedFile>>();

                    configuration.AsyncDestinationProjects.ForEach(project =>
                    {
                        if (!generatedFiles.ContainsKey(project)) generatedFiles.Add(project, new ConcurrentBag<GeneratedFile>());
                    });

                    configuration.SyncDestinationProjects.ForEach(project =>
                    {
                        if (!generatedFiles.ContainsKey(project)) generatedFiles.Add(project, new ConcurrentBag<GeneratedFile>());
                    });

                    FileLogger.LogFilePath = Path.Combine(configuration.GenerationFolder, LOG_FILE_NAME);
                }
            }
        }

        /// <summary>
        /// Stablishes the code model that will be used to generate the file.
        /// </summary>
        /// <value>
        /// The namespaces.
        /// </value>
        public IEnumerable<Namespace> Namespaces
        {
            set
            {
                // ToList copies the sequence once, so later changes to the caller's sequence do
                // not affect a run; a null value makes ToList throw.
                namespaces = value.ToList();

                if (namespaces != null && namespaces.Count > 0)
                {
                    // Eight is the number of OnProgress calls a run makes: each of the four file
                    // methods reports once before and once after its file.
                    stepCount = 8; //Each file is generated in different method being possible to call it in parallel.
                }
                else stepCount = 0;
            }
        }

        /// <summary>
        /// Gets the step count, this notifies the consumer of these methods about the steps that the Generation Process is going to perform.
        /// </summary>
        /// <value>
        /// The step count denotes the amount of times in which on progress would be performed.
        /// </value>
        public int StepCount
        {
            get
            {
                return stepCount;
            }
        }

        /// <summary>
        /// This methods performs the WCF Client generation in a synchronous operation. 
        /// </summary>
        /// <returns>
        /// List of GeneratedFile instances that describes the destination projects where generated files should be included.
        /// </returns>
        public Dictionary<String, List<GeneratedFile>> Generate()
        {
            Dictionary<String, List<GeneratedFile>> results = null;

            // Without a configuration or at least one namespace no task starts and the method
            // returns null.
            if (configuration != null && namespaces != null && namespaces.Count() > 0)
            {
                if (!Directory.Exists(configuration.GenerationFolder)) Directory.CreateDirectory(configuration.GenerationFolder);

                // A fresh token source is made per run here too, so a Cancel from an earlier
                // asynchronous run does not cancel this one.
                if (cancellationTokenSource != null) cancellationTokenSource.Dispose();
                cancellationTokenSource = new CancellationTokenSource();

                Task[] generationTasks = CreateGenerationTasks();

                // Blocks until all four files are done; a faulted or cancelled task makes WaitAll
                // throw an AggregateException out of Generate, so no results are returned in that
                // case.
                Task.WaitAll(generationTasks);

                // The bags are copied into lists, so the caller gets a snapshot rather than the
                // shared collections.
                results = GetResults(generatedFiles);
            }

            return results;
        }

        /// <summary>
        /// This methods performs the WCF Client generation in an asynchronous fashion.
        /// </summary>
        /// <returns></returns>
        public void GenerateAsync()
        {
            try
            {
                // Generation runs on a background task, so this method returns before the files
                // exist; the result arrives through ProcessFinished.
                if (configuration != null && namespaces != null && namespaces.Count() > 0)
                {
                    StartGenerationTasks();
                }
            }
            catch (OperationCanceledException oce)
            {
                FileLogger.Log("GenerateAsync cancelled ({0})", oce.Message);
                OnProcessCompleted(null, oce);
            }
            catch (Exception e)
            {
                FileLogger.Log("GenerateAsync exception ({0})", e.Message);
                OnProcessCompleted(null, e);
            }
        }

        /// <summary>
        /// Aborts the asynchronous WCF Client generation.
        /// </summary>
        public void Cancel()
        {
            if(cancellationTokenSource != null)
            {
                // Does nothing before the first run; otherwise it stops any file method still
                // waiting to start, the parallel namespace rendering and the chunk writing, and
                // ends the asynchronous wait.
                cancellationTokenSource.Cancel();
            }
        }

        private void StartGenerationTasks()
        {
            try
            {
                if (cancellationTokenSource != null) cancellationTokenSource.Dispose();
                cancellationTokenSource = new CancellationTokenSource();

                // The folder is created on the calling thread, so an I/O failure here is reported
                // through the outer catch rather than the task's.
                if (!Directory.Exists(configuration.GenerationFolder)) Directory.CreateDirectory(configuration.GenerationFolder);

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        Task[] generationTasks = CreateGenerationTasks();

                        // Passing the token lets this wait end with an OperationCanceledException
                        // as soon as Cancel is called, even while file tasks are still finishing.
                        Task.WaitAll(generationTasks, cancellationTokenSource.Token);

                        // Raised on the background thread, so ProcessFinished handlers must
                        // marshal to a UI thread themselves.
                        OnProcessCompleted(generatedFiles, null);
                    }
                    catch (Exception e)
                    {
                        FileLogger.Log("StartGenerationTasks exception ({0})", e.ToString());
                        // Any failure or cancellation reports null files with the exception, so
                        // handlers receive no results and must check Error.
                        OnProcessCompleted(null, e);
                    }
                });
            }
            catch (Exception e)
            {
                FileLogger.Log("StartGenerationTasks exception ({0})", e.Message);
                OnProcessCompleted(null, e);
            }
        }

        private Task[] CreateGenerationTasks()
        {
            // The four actions are independent: each writes a different file and adds to bags
            // shared safely through ConcurrentBag.
            Action[] generationActions = new Action[]
            {
                new Action(() => GenerateAsyncContracts()),
                new Action(() => GenerateAsyncProxies()),
                new Action(() => GenerateSyncContracts()),
                new Action(() => GenerateSyncProxies()),
            };

            Task[] generationTasks = new Task[generationActions.Length];

            for (int i = 0; i < generationTasks.Length; i++)
            {
                // Both Generate and StartGenerationTasks make a fresh source before this, so only a
                // Cancel of the current run cancels these tasks.
                generationTasks[i] = Task.Factory.StartNew(generationActions[i], cancellationTokenSource != null ? cancellationTokenSource.Token : CancellationToken.None);
            }

            return generationTasks;
        }

        private void GenerateFile(Func<int, string> namespaceTextFunc, Func<string> usingsTextFunc , string fileName, List<string> projects)
        {
            FileLogger.Log("Starting {0} generation.", fileName);

            int namespaceCount = namespaces.Count();

            // When a file has no destination project it is neither written nor registered.
            if (projects.Count > 0 && namespaceCount > 0)
            {
                System.Diagnostics.Debug.WriteLine("File: {0}. Chunk #: {1}", fileName, namespaceCount + 1);
                // Slot 0 holds the usings header and slot i + 1 the text of namespaces[i]; with
                // three namespaces the array has four slots and the file is written in model order
                // whatever order the parallel loop finishes in.
                string[] fileChunks = new string[namespaceCount + 1];

                // Each iteration writes only its own slot, so the array needs no locking; a
                // cancelled token makes Parallel.For throw OperationCanceledException, which ends
                // this file's task.
                Parallel.For(0, namespaceCount, new ParallelOptions 
                {
                    CancellationToken = cancellationTokenSource != null ? cancellationTokenSource.Token : CancellationToken.None 
                }, i =>
                {
                    string text = namespaceTextFunc(i);

                    fileChunks[i + 1] = text;
                });

                // The header is rendered after the namespace chunks, once the parallel loop has
                // completed.
                fileChunks[0] = usingsTextFunc();

                string fullPath = Path.Combine(configuration.GenerationFolder, fileName);

                //Write the information
                using (StreamWriter file = new StreamWriter(fullPath, false))
                {
                    for (int i = 0; i < namespaceCount + 1; i++)
                    {
                        file.Write(fileChunks[i]);

                        // Cancellation is checked after each chunk, so a cancelled run stops
                        // writing partway and does not register the file.
                        if (cancellationTokenSource != null) cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    }
                    file.Close();
                }

                //Register the generated file for each destination project.
                GeneratedFile generatedFile = new GeneratedFile() { FullPath = fullPath, FileName = fileName };
                // The same GeneratedFile instance is added to every destination project; each
                // project name is a key because the setter seeded keys from these same lists.
                projects.ForEach(project =>
                {
                    generatedFiles[project].Add(generatedFile);
                });
            }

            FileLogger.Log("Ending {0} generation.", fileName);
        }

        private void GenerateAsyncContracts()
        {
            FileLogger.Log("Generating Async Contracts.");
            OnProgress("Generating Async Contracts.");
            GenerateFile(i =>
                {
                    // Each call wraps one namespace in a single-element array, so the template
                    // renders just that chunk.
                    return new Interfaces { Namespaces = new Namespace[] { namespaces[i] } }.TransformText();
                },
                () =>
                {
                    // Contract headers depend only on the configured specific usings, not on the
                    // model.
                    return new InterfacesUsings { SpecificUsings = configuration.SpecificUsings }.TransformText();
                },
                configuration.AsyncContractsFileName,
                configuration.AsyncDestinationProjects
            );
            FileLogger.Log("Generated Async Contracts.");
            OnProgress("Generated Async Contracts.");
        }

        private void GenerateAsyncProxies()
        {
            FileLogger.Log("Generating Async Proxies.");
            OnProgress("Generating Async Proxies.");
            GenerateFile(i =>
                {
                    return new Proxies { Namespaces = new Namespace[] { namespaces[i] } }.TransformText();
                },
                () =>
                {
                    // Unlike the contract header, the proxy header receives the whole namespace
                    // list as well as the specific usings.
                    return new ProxiesUsings { Namespaces = namespaces, SpecificUsings = configuration.SpecificUsings }.TransformText();
                },
                configuration.AsyncProxiesFileName,
                configuration.AsyncDestinationProjects
            );
            FileLogger.Log("Generated Async Proxies.");
            OnProgress("Generated Async Proxies.");
        }

        private void GenerateSyncContracts()
        {
            FileLogger.Log("Generating Sync Contracts.");
            OnProgress("Generating Sync Contracts.");
            GenerateFile(i =>
            {
                // Same per-namespace scheme as the async contracts, using the synchronous
                // interface template and the sync file name and projects.
                return new SyncInterfaces { Namespaces = new Namespace[] { namespaces[i] } }.TransformText();
            },
            () =>
            {
                return new InterfacesUsings { SpecificUsings = configuration.SpecificUsings }.TransformText();
            },
            configuration.SyncContractsFileName,
            configuration.SyncDestinationProjects);
            OnProgress("Generated Sync Contracts.");
            FileLogger.Log("Generated Sync Contracts.");
        }

        private void GenerateSyncProxies()
        {
            FileLogger.Log("Generating Sync Proxies.");
            OnProgress("Generating Sync Proxies.");
            GenerateFile(i =>
            {
                // Same per-namespace scheme as the async proxies, using the synchronous proxy
                // template.
                return new SyncProxies { Namespaces = new Namespace[] { namespaces[i] } }.TransformText();
            },
            () =>
            {
                return new ProxiesUsings { Namespaces = namespaces, SpecificUsings = configuration.SpecificUsings }.TransformText();
            },
            configuration.SyncProxiesFileName,
            configuration.SyncDestinationProjects);
            FileLogger.Log("Generated Sync Proxies.");
            OnProgress("Generated Sync Proxies.");
        }

        /// <summary>
        /// The parameter hides the field of the same name; callers pass null on failure so no
        /// results are sent.
        /// </summary>
        private void OnProcessCompleted(Dictionary<String, ConcurrentBag<GeneratedFile>> generatedFiles, Exception error)
        {
            if(ProcessFinished != null)
            {
                // The snapshot is only built when a handler is attached.
                Dictionary<String, List<GeneratedFile>> results = GetResults(generatedFiles);

                GenerationResultEventArgs eventArgs = new GenerationResultEventArgs()
                    {
                        Error = error,
                        GeneratedFiles = results
                    };

                ProcessFinished(this, eventArgs);
            }
        }

        /// <summary>
        /// Returns null for a null input; otherwise one list per project, including empty lists for
        /// projects that received no file; the order within a list follows the bag's enumeration,
        /// not the generation order.
        /// </summary>
        private static Dictionary<string, List<GeneratedFile>> GetResults(Dictionary<String, ConcurrentBag<GeneratedFile>> generatedFiles)
        {
            Dictionary<String, List<GeneratedFile>> results = null;
            if(generatedFiles != null)
            {
                results = new Dictionary<String, List<GeneratedFile>>();

                foreach (string project in generatedFiles.Keys)
                {
                    results.Add(project, new List<GeneratedFile>(generatedFiles[project]));
                }
            }
            return results;
        }

        private void OnProgress(string message)
        {
            // Called from the generation tasks, so handlers may run on several threads at once.
            if(ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressEventArgs { Message = message });
            }
        }
    }
}

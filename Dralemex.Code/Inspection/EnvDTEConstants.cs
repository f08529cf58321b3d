using System.Linq;

namespace Dralemex.Code.Inspection
{
    /// <remarks>
    /// Important notes on the Kind DTE value.
    /// The GUIDs available for physical files also work for web projects. Therefore the GUID for web projects cannot be used.
    /// To correctly find all project files when iterating through Project.ProjectItems you need to check for these values:
    ///     - For folders (sub-folders, Web References...): vsProjectKindPhysicalFolder
    ///     - For C# files: vsProjectKindPhysicalFile 
    ///     - For .config and .resx files: vsProjectKindPhysicalFile 
    ///     - For .asax: vsProjectKindPhysicalFile 
    ///     - For .asax.cs: vsProjectKindPhysicalFile 
    ///     - For .asax.resx: vsProjectKindPhysicalFile  
    ///     - For aspx and cs file: vsProjectKindPhysicalFile (3 for each)
    ///     - For aspx.designer.cs: vsProjectKindPhysicalFile (as new version of T4 file)
    ///     - For References: null
    ///     - For Images folder: vsProjectKindPhysicalFile
    ///     - For external item from another project: vsProjectKindPhysicalFile
    ///     
    /// To identify Solution item checks to see if ProjectItem.SubProject is not null and ProjectItem.SubProject.kind = vsProjectKindSolutionItems 
    /// 
    /// Source: EnvDTE80 Assembly
    /// </remarks>
    abstract class EnvDTEConstants
    {
        /// <summary>
        /// Item kinds compared against ProjectItem.Kind when walking a project's files and folders.
        /// </summary>
        public const string vsProjectItemKindPhysicalFile = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";
        public const string vsProjectItemKindPhysicalFolder = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}";
        /// <summary>
        /// Kind of a solution folder, which shows up as a Project in Solution.Projects.
        /// </summary>
        public const string vsProjectKindSolutionItems = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";
        /// <summary>
        /// Kind of an item inside a solution folder; such items may wrap a real project.
        /// </summary>
        public const string vsProjectItemKindSolutionItems = "{66A26722-8FB5-11D2-AA7E-00C04F688DDE}";
    }
}

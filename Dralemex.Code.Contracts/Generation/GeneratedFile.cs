/*
 * Describes one generated file by its name and full path.
 */
namespace Dralemex.Code.Contracts.Generation
{
    public class GeneratedFile
    {
        public string FileName { get; set; }
        public string FullPath { get; set; }
    }
}

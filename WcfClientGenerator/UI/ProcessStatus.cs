/*
 * Four status values numbered by declaration order, Initializing 0 through Finished 3.
 */
namespace WcfClientGenerator.UI {
    public enum ProcessStatus {
        
        Initializing,
        
        Analyzing,
        
        Generating,
        
        Finished,
    }
}

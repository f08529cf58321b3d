namespace EnvDTE
{
    using System;
    using System.Runtime.InteropServices;
    /// <summary>The IDTCommandTarget interface lets an add-in answer and run its named commands.</summary>
    [ComImport]
    [Guid("7ef39a3e-590d-4879-88d4-c9be5bcfd92e")]
    public interface IDTCommandTarget
    {
        /// <summary>Returns the current status (enabled, disabled, hidden, and so forth) of the specified named command.</summary>
        [DispId(1)]
        void QueryStatus([In, MarshalAs(UnmanagedType.BStr)] string CmdName, [In] vsCommandStatusTextWanted NeededText, [In, Out] ref vsCommandStatus StatusOption, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object CommandText);

        /// <summary>Executes the specified named command.</summary>
        [DispId(2)]
        void Exec([In, MarshalAs(UnmanagedType.BStr)] string CmdName, [In] vsCommandExecOption ExecuteOption, [In, MarshalAs(UnmanagedType.Struct)] ref object VariantIn, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object VariantOut, [In, Out] ref bool Handled);

    } // interface IDTCommandTarget

    /// <summary>Whether the caller wants a command's text with its status.</summary>
    public enum vsCommandStatusTextWanted
    {
        /// <summary>No text is wanted.</summary>
        vsCommandStatusTextWantedNone = 0,
    }

    /// <summary>The status of a command, as flags.</summary>
    [Flags]
    public enum vsCommandStatus
    {
        /// <summary>The command is supported in this context.</summary>
        vsCommandStatusSupported = 1,

        /// <summary>The command is enabled.</summary>
        vsCommandStatusEnabled = 2,
    }

    /// <summary>How a command is executed.</summary>
    public enum vsCommandExecOption
    {
        /// <summary>Performs the default behavior.</summary>
        vsCommandExecOptionDoDefault = 0,
    }
}

namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    /// <summary>The Commands interface represents the environment's commands.</summary>
    [ComImport]
    [Guid("e6b96cac-b8c7-40ae-b705-5c81878c4a9e")]
    [DefaultMember("Item")]
    public interface Commands
    {
        /// <summary>Creates a named command that the environment saves and shows when the add-in is loaded.</summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Command AddNamedCommand([In, MarshalAs(UnmanagedType.Interface)] AddIn AddInInstance, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string ButtonText, [In, MarshalAs(UnmanagedType.BStr)] string Tooltip, [In] bool MSOButton, [In] int Bitmap, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[] ContextUIGUIDs, [In] int vsCommandDisabledFlagsValue);

    } // interface Commands

    /// <summary>The Command interface represents a command in the environment.</summary>
    [ComImport]
    [Guid("5fe10fb0-91a1-4e55-baaa-eccae5cceb94")]
    public interface Command
    {
    } // interface Command

    /// <summary>The AddIn interface represents an add-in loaded by the environment.</summary>
    [ComImport]
    [Guid("53a87fa1-ce93-48bf-958b-c6da793c5028")]
    public interface AddIn
    {
    } // interface AddIn
}

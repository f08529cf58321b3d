namespace Extensibility
{
    using System;
    using System.Runtime.InteropServices;
    /// <summary>The IDTExtensibility2 interface holds the methods the environment calls on an add-in as it loads and unloads it.</summary>
    [ComImport]
    [Guid("b65ad801-abaf-11d0-bb8b-00a0c90f2744")]
    public interface IDTExtensibility2
    {
        /// <summary>Occurs whenever an add-in is loaded into the environment.</summary>
        [DispId(1)]
        void OnConnection([In, MarshalAs(UnmanagedType.IDispatch)] object Application, [In] ext_ConnectMode ConnectMode, [In, MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        /// <summary>Occurs whenever an add-in is unloaded from the environment.</summary>
        [DispId(2)]
        void OnDisconnection([In] ext_DisconnectMode RemoveMode, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        /// <summary>Occurs whenever an add-in is loaded or unloaded from the environment.</summary>
        [DispId(3)]
        void OnAddInsUpdate([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        /// <summary>Occurs whenever an add-in, which is set to load when the environment starts, loads.</summary>
        [DispId(4)]
        void OnStartupComplete([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        /// <summary>Occurs whenever the environment shuts down while an add-in is running.</summary>
        [DispId(5)]
        void OnBeginShutdown([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

    } // interface IDTExtensibility2

    /// <summary>How an add-in was loaded.</summary>
    public enum ext_ConnectMode
    {
        /// <summary>The add-in is loaded for the first time, to set up its commands.</summary>
        ext_cm_UISetup = 5,
    }

    /// <summary>How an add-in was unloaded.</summary>
    public enum ext_DisconnectMode
    {
    }
}

namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Collections;

    /// <summary>The ConfigurationManager interface manages configurations, also known as build configurations.</summary>
    [ComImport]
    [Guid("9043fda1-345b-4364-900f-bc8598eb8e4f")]
    [DefaultMember("Item")]
    public interface ConfigurationManager : IEnumerable
    {
        /// <summary>Gets the active configuration Object.</summary>
        Configuration ActiveConfiguration { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(13)]get; }

    } // interface ConfigurationManager
}

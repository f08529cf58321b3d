/* EnvDTE.vsCMElement */
namespace EnvDTE
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The vsCMElement enumeration defines values that represent the different types of Visual Studio elements supported by the code model.
    /// </summary>
    public enum vsCMElement
    {
        /// <summary>
        /// Other code model element.
        /// </summary>
        vsCMElementOther = 0,

        /// <summary>
        /// A class.
        /// </summary>
        vsCMElementClass = 1,

        /// <summary>
        /// A function.
        /// </summary>
        vsCMElementFunction = 2,

        /// <summary>
        /// A variable.
        /// </summary>
        vsCMElementVariable = 3,

        /// <summary>
        /// A property.
        /// </summary>
        vsCMElementProperty = 4,

        /// <summary>
        /// A namespace.
        /// </summary>
        vsCMElementNamespace = 5,

        /// <summary>
        /// A parameter.
        /// </summary>
        vsCMElementParameter = 6,

        /// <summary>
        /// An attribute.
        /// </summary>
        vsCMElementAttribute = 7,

        /// <summary>
        /// An interface.
        /// </summary>
        vsCMElementInterface = 8,

        /// <summary>
        /// A delegate.
        /// </summary>
        vsCMElementDelegate = 9,

        /// <summary>
        /// An enum.
        /// </summary>
        vsCMElementEnum = 10,

        /// <summary>
        /// A struct.
        /// </summary>
        vsCMElementStruct = 11,

        /// <summary>
        /// A union
        /// </summary>
        vsCMElementUnion = 12,

        /// <summary>
        /// A local declaration statement.
        /// </summary>
        vsCMElementLocalDeclStmt = 13,

        /// <summary>
        /// A function invocation.
        /// </summary>
        vsCMElementFunctionInvokeStmt = 14,

        /// <summary>
        /// A property set.
        /// </summary>
        vsCMElementPropertySetStmt = 15,

        /// <summary>
        /// A variable assignment.
        /// </summary>
        vsCMElementAssignmentStmt = 16,

        /// <summary>
        /// A class inherits.
        /// </summary>
        vsCMElementInheritsStmt = 17,

        /// <summary>
        /// A class implements.
        /// </summary>
        vsCMElementImplementsStmt = 18,

        /// <summary>
        /// An Option statement.
        /// </summary>
        vsCMElementOptionStmt = 19,

        /// <summary>
        /// A VB attribute statement.
        /// </summary>
        vsCMElementVBAttributeStmt = 20,

        /// <summary>
        /// A VB attribute group.
        /// </summary>
        vsCMElementVBAttributeGroup = 21,

        /// <summary>
        /// An events declaration.
        /// </summary>
        vsCMElementEventsDeclaration = 22,

        /// <summary>
        /// A user-defined type (UDT).
        /// </summary>
        vsCMElementUDTDecl = 23,

        /// <summary>
        /// A Declare statement.
        /// </summary>
        vsCMElementDeclareDecl = 24,

        /// <summary>
        /// A Define statement.
        /// </summary>
        vsCMElementDefineStmt = 25,

        /// <summary>
        /// A Typedef statement.
        /// </summary>
        vsCMElementTypeDef = 26,

        /// <summary>
        /// An include statement.
        /// </summary>
        vsCMElementIncludeStmt = 27,

        /// <summary>
        /// A using statement.
        /// </summary>
        vsCMElementUsingStmt = 28,

        /// <summary>
        /// A macro.
        /// </summary>
        vsCMElementMacro = 29,

        /// <summary>
        /// A map element.
        /// </summary>
        vsCMElementMap = 30,

        /// <summary>
        /// An IDL import statement.
        /// </summary>
        vsCMElementIDLImport = 31,

        /// <summary>
        /// An IDL Import Library statement.
        /// </summary>
        vsCMElementIDLImportLib = 32,

        /// <summary>
        /// An IDL Import CoClass statement.
        /// </summary>
        vsCMElementIDLCoClass = 33,

        /// <summary>
        /// An IDL library statement.
        /// </summary>
        vsCMElementIDLLibrary = 34,

        /// <summary>
        /// An import statement.
        /// </summary>
        vsCMElementImportStmt = 35,

        /// <summary>
        /// A map entry.
        /// </summary>
        vsCMElementMapEntry = 36,

        /// <summary>
        /// A VC base.
        /// </summary>
        vsCMElementVCBase = 37,

        /// <summary>
        /// An event.
        /// </summary>
        vsCMElementEvent = 38,

        /// <summary>
        /// A module.
        /// </summary>
        vsCMElementModule = 39,
    }
}

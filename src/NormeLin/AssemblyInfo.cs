using System.Reflection;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Normelin - Main Web Project")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Software Ltd")]
[assembly: AssemblyProduct("Normelin")]
[assembly: AssemblyCopyright("Copyright © 2008 Example Software Ltd")]
[assembly: AssemblyTrademark("Normelin")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("d0e30630-f663-416c-bf2a-895a11cd8eaf")]

[assembly: AssemblyVersion("5.1.328.0")]
[assembly: AssemblyFileVersion("0.0.0.0")]

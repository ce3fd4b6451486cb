// Stand-in for one step of .NET Framework's COM runtime that Mono lacks: adding a handler to an
// event of a ComImport class, which there creates the provider that the event interface's
// ComEventInterfaceAttribute names, with the COM object as its source. Callers +=, -= and Dispose
// what Of returns.
using System;
using System.Runtime.InteropServices;

internal static class ComEvents
{
    public static T Of<T>(object source)
    {
        var events = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
        return (T)Activator.CreateInstance(events.EventProvider, source);
    }
}

// Stand-in for the ISaGRAF workbench's application object (the Visual Studio shell's DTE2), which
// cannot be had here. One proxy serves as the DTE2, as its OLE IServiceProvider and as the
// SVsSolution service; it answers QueryService, AdviseSolutionEvents and UnadviseSolutionEvents,
// and any other call with NotImplementedException.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using EnvDTE80;
using ISaGRAF.Acf.Core.Authoring;
using Microsoft.VisualStudio.Shell.Interop;

namespace ISaGRAF.Workbench
{
  public class WorkbenchApplication : RealProxy, IRemotingTypeInfo
  {
    const int E_NOINTERFACE = unchecked((int)0x80004002);

    readonly IAcfSolution solution;
    uint lastCookie;

    // The solution event sinks advised, by cookie
    public Dictionary<uint, object> SolutionEventSinks { get; } = new Dictionary<uint, object>();

    // solution: the open solution, or null when none is open
    public WorkbenchApplication(IAcfSolution solution) : base(typeof(DTE2))
    {
      this.solution = solution;
    }

    public DTE2 Application
    {
      get { return (DTE2)GetTransparentProxy(); }
    }

    public string TypeName { get; set; }

    /// <summary>
    /// Always true here, so the proxy passes as any interface; a real shell object answers only the
    /// interfaces it implements.
    /// </summary>
    public bool CanCastTo(Type fromType, object o)
    {
      return true;
    }

    public override IMessage Invoke(IMessage msg)
    {
      var call = (IMethodCallMessage)msg;
      var args = call.Args;
      int hr = 0;
      switch (call.MethodName)
      {
        case "QueryService":
          var guid = (Guid)args[0];
          object service = guid == typeof(SVsSolution).GUID ? GetTransparentProxy() : guid == typeof(IAcfSolution).GUID ? solution : null;
          args[2] = service == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(service);
          hr = service == null ? E_NOINTERFACE : 0;
          break;
        case "AdviseSolutionEvents":
          SolutionEventSinks[++lastCookie] = args[0];
          args[1] = lastCookie;
          break;
        case "UnadviseSolutionEvents":
          SolutionEventSinks.Remove((uint)args[0]);
          break;
        default:
          return new ReturnMessage(new NotImplementedException(call.MethodName), call);
      }
      return new ReturnMessage(hr, args, args.Length, call.LogicalCallContext, call);
    }
  }//Class WorkbenchApplication
}//Namespace ISaGRAF.Workbench

/*
 * Host-level helpers: one builds a braced GUID string, the others fetch a COM service by GUID
 * through the DTE's OLE IServiceProvider.
 */
using System;
using System.Runtime.InteropServices;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using ISaGRAF.Acf.VsxBase.Utility;
using Microsoft.VisualStudio.Shell;

namespace ngiobAddin.ISaGRAF.workbench
{
  public static class AddinDteUtil
  {

    public static string CreateNewGuid()
    {
      // Guid.ToString gives the hyphenated form without braces, so braces are added around it.
      var guidString = "{" + Guid.NewGuid().ToString() + "}";
      return guidString;
    }

    public static object GetService(EnvDTE80.DTE2 serviceProvider, Type serviceType)
    {
      // Uses the GUID attached to the type as the service id.
      return GetService(serviceProvider, serviceType.GUID);
    }

    public static object GetService(EnvDTE80.DTE2 serviceProvider, Guid guid)
    {
      object service = null;
      IntPtr ptr;
      Guid iid = guid;

      Microsoft.VisualStudio.OLE.Interop.IServiceProvider proxy = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)serviceProvider;
      // The same GUID serves as both the service id and the requested interface id.
      int error = proxy.QueryService(ref guid, ref iid, out ptr);

      if (error != VSConstants.S_OK)
      {
        // Any HRESULT other than S_OK becomes an exception; S_OK with a null pointer leaves
        // service null.
        Marshal.ThrowExceptionForHR(error);
      }
      else if (!ptr.Equals(IntPtr.Zero))
      {
        service = Marshal.GetObjectForIUnknown(ptr);
        // The runtime callable wrapper holds its own reference, so the one returned by
        // QueryService is released.
        Marshal.Release(ptr);
      }

      return service;
    }
  }//Class AddinDteUtil
}//Namespace ngiobAddin.ISaGRAF.workbench

/*
 * Add-in entry point the host loads. On connection it stores the host's DTE root object and the
 * add-in instance in the BuildHelper singleton, where static helpers such as the parameterless
 * AddinAamUtil.GetSolution and the post-compile task read them back, and it registers itself for
 * solution events. On disconnection it unregisters with the same cookie. The solution event
 * handlers, command hooks and remaining lifecycle methods do no work. Version and build-date
 * strings are exposed for the startup message.
 */
using System;
using EnvDTE;
using EnvDTE80;
using Extensibility;
using System.Resources;
using System.Reflection;
using ISaGRAF.Acf.Core.Authoring;
using ngiobAddin.ISaGRAF;
using ngiobAddin.ISaGRAF.workbench;
using ISaGRAF.Acf.Control.Iec61131;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using ISaGRAF.Acf.VsxBase.Utility;
using Constants = ngiobAddin.ISaGRAF.Constants;

namespace ngiobAddin
{
  public class Connect : IDTExtensibility2, IDTCommandTarget, IVsSolutionEvents3
  {
    #region Properties
    /// <summary>
    /// Major version, a dot, then the minor version padded to two digits with "00": version 2.7
    /// gives "2.07", while 2.15 gives "2.15".
    /// </summary>
    public static string addinCompiledVersion
    {
      get
      {
        return Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString("00");
      }
    }

    /// <summary>
    /// Short date in the current culture's format, taken from AssemblyCreationDate, which derives
    /// it from the assembly version's build and revision numbers.
    /// </summary>
    public static string addinCompiledDate
    {
      get { return AssemblyCreationDate.Value.ToShortDateString(); }
    }
    #endregion

    /// <summary>
    /// Cookie returned by AdviseSolutionEvents in OnConnection; OnDisconnection needs the same
    /// value to unregister.
    /// </summary>
    private uint _solutionEventCookies;
    private IVsSolution _vsSolution;

    private DTE2 _applicationObject;
    private AddIn _addInInstance;

    public Connect()
    {
      // Runs before OnConnection, so only compile-time information is available to print here.
      VsOutput.PrintToOutputWindow("HCC2 Addin Instantiation : Connect : Version " + Connect.addinCompiledVersion + " (" + Connect.addinCompiledDate + ")",
        Constants.MsgWndName);
    }

    #region IDTExtensibility2 Members

    /// <summary>
    /// Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.
    /// </summary>
    /// <param name="application">Root object of the host application.</param>
    /// <param name="connectMode">Describes how the Add-in is being loaded.</param>
    /// <param name="addInInst">Object representing this Add-in.</param>
    /// <param name="custom"></param>
    public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
    {
      // Direct casts, so an argument of another type throws InvalidCastException and the add-in
      // fails to load.
      _applicationObject = (DTE2)application;
      _addInInstance = (AddIn)addInInst;

      // These must be set before anything calls the parameterless AddinAamUtil.GetSolution, which
      // reads the DTE from here.
      BuildHelper.Instance.ApplicationObject = _applicationObject;
      BuildHelper.Instance.AddinInstance = _addInInstance;

      // Goes through the DTE's OLE service provider; AddinDteUtil.GetService throws on a failing
      // HRESULT and returns null when the pointer is empty.
      _vsSolution = AddinDteUtil.GetService(_applicationObject, typeof(SVsSolution)) as IVsSolution;
      // A missing solution service makes loading fail with InvalidOperationException; a failing
      // advise HRESULT becomes an exception via ThrowOnFailure.
      if (_vsSolution != null)
        ErrorHandler.ThrowOnFailure(_vsSolution.AdviseSolutionEvents(this, out _solutionEventCookies));
      else
        throw new InvalidOperationException();

    }//Function OnConnection

    public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
    {
      // Skipped when OnConnection never obtained the solution service, so there is no cookie to
      // release.
      if (_vsSolution != null)
        ErrorHandler.ThrowOnFailure(_vsSolution.UnadviseSolutionEvents(_solutionEventCookies));
    }//Function OnDisconnection

    public void OnAddInsUpdate(ref Array custom) { }//Function OnAddInsUpdate

    public void OnStartupComplete(ref Array custom) { }//Function OnStartupComplete

    public void OnBeginShutdown(ref Array custom) { }//Function OnBeginShutdown

    #endregion

    #region IDTCommandTarget Members
    /// <summary>
    /// No commands are handled here; Handled and the status arguments are left as passed in.
    /// </summary>
    public void Exec(string CmdName, vsCommandExecOption ExecuteOption, ref object VariantIn, ref object VariantOut, ref bool Handled) { }

    public void QueryStatus(string CmdName, vsCommandStatusTextWanted NeededText, ref vsCommandStatus StatusOption, ref object CommandText) { }
    #endregion

    #region IVsSolutionEvents3 Members

    /// <summary>
    /// Every IVsSolutionEvents3 handler below returns E_NOTIMPL instead of S_OK, so none of them
    /// reacts to the event.
    /// </summary>
    public int OnAfterCloseSolution(object pUnkReserved)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnAfterClosingChildren(IVsHierarchy pHierarchy)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnAfterMergeSolution(object pUnkReserved)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnAfterOpenSolution(object pUnkReserved, int fNewSolution)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnAfterOpeningChildren(IVsHierarchy pHierarchy)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnBeforeCloseSolution(object pUnkReserved)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnBeforeClosingChildren(IVsHierarchy pHierarchy)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnBeforeOpeningChildren(IVsHierarchy pHierarchy)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnQueryCloseSolution(object pUnkReserved, ref int pfCancel)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }

    public int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel)
    {
      return Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
    }


    #endregion
  }//Class Connect
}//Namespace

/*
 * Static helpers that locate the ISaGRAF solution through the host's service provider, build
 * folder paths for a selection's project, configuration and resource, and look up variables and
 * configurations by name. The parameterless GetSolution reads the DTE stored in BuildHelper, so it
 * returns null until Connect.OnConnection has set it. Each path extends the previous one with a
 * backslash, and an empty string propagates up the chain when the selection has no ISaGRAF 5
 * library.
 */
using ISaGRAF.Acf.Control;
using ISaGRAF.Acf.Control.Iec61131;
using ISaGRAF.Acf.Control.Fieldbus;
using ISaGRAF.Acf.Core.Authoring;
using ISaGRAF.Acf.VsxBase.Utility;
using ISaGRAF.ISaGRAF5.Control.Iec61131;
using System;
using System.Linq;
using EnvDTE;
using EnvDTE80;
using System.Collections.Generic;
using isa = ISaGRAF.Acf.Control.Iec61131;
using System.IO;
using Microsoft.VisualStudio.Shell;

namespace ngiobAddin.ISaGRAF.workbench
{
  public static class AddinAamUtil
  {
    /// <summary>
    /// Returns null when no application is given or the host does not provide IAcfSolution, because
    /// the result is cast with "as".
    /// </summary>
    public static IAcfSolution GetSolution(DTE2 application)
    {
      IAcfSolution solution = null;
      if (application != null)
      {
        // Wraps the DTE as an OLE service provider so the managed ServiceProvider can query it by
        // type.
        var svcp = new ServiceProvider((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)application);
        object service = svcp.GetService(typeof(IAcfSolution));

        solution = service as IAcfSolution;
      }
      return solution;
    }

    public static IAcfSolution GetSolution()
    {
      DTE2 application = BuildHelper.Instance.ApplicationObject;
      return AddinAamUtil.GetSolution(application);
    }

    public static string GetProjectFullPath(IAcfSelection selection)
    {
      string path = string.Empty;

      if (selection != null)
      {
        IIsa5Library isa5Library = selection.CamProject as IIsa5Library;
        if (isa5Library != null)
        {
          // The library moniker is treated as a file path, and its directory is the project path:
          // a moniker "Proj\\Lib.ext" gives "Proj".
          FileInfo fi = new FileInfo(isa5Library.Moniker);
          path = fi.DirectoryName;
        }

      }

      return path;
    }

    public static string GetConfigurationFullPath(IAcfSelection selection)
    {
      string path = string.Empty;

      string libPath = GetProjectFullPath(selection);
      if (libPath != string.Empty)
      {
        // Selection.Configuration is read without a null check once a library path exists; for
        // example, "Proj" with configuration "Cfg1" gives "Proj\\Cfg1".
        path = libPath + "\\" + selection.Configuration.Name;
      }

      return path;
    }

    public static string GetResourceFullPath(IAcfSelection selection)
    {
      string path = string.Empty;

      string cfgPath = GetConfigurationFullPath(selection);
      if (cfgPath != string.Empty)
      {
        // Continuing the example, resource "Res1" gives "Proj\\Cfg1\\Res1".
        path = cfgPath + "\\" + selection.Resource.Name;
      }

      return path;
    }

    /// <summary>
    /// Selection, variable and parent are dereferenced directly and must be non-null. When parent
    /// equals the resource name, the search covers resource-level variables; otherwise it covers
    /// the variables of the first POU in the resource whose name equals parent. The first exact,
    /// case-sensitive name match is returned, or null when there is none.
    /// </summary>
    public static IAcfVariable GetIAcfVariable(IAcfSelection selection, string variable, string parent)
    {
      IAcfVariable ret = null;

      IAcfResource resource = selection.Resource;

      // Everything from the first '@' onward is dropped before matching, so "Speed@3" is looked up
      // as "Speed".
      if (variable.Contains('@'))
      {
        variable = variable.Remove(variable.IndexOf('@'));
      }

      if (parent == resource.Name)
      {
        IEnumerable<IAcfVariable> variableColl = resource.GetCollectionsItems<IAcfVariable>();
        if (variableColl.Count() > 0)
        {
          IEnumerable<IAcfVariable> filteredColl = variableColl.Where(v => v.Name == variable);
          if (filteredColl.Count() > 0)
          {
            ret = filteredColl.First();
          }
        }
      }
      else
      {
        IEnumerable<IAcfPou> pouColl = resource.GetCollectionsItems<IAcfPou>();
        IEnumerable<IAcfPou> filteredPouColl = pouColl.Where(p => p.Name == parent);
        if (filteredPouColl.Count() > 0)
        {
          IAcfPou pou = filteredPouColl.First();
          IEnumerable<IAcfVariable> variableColl = pou.GetCollectionsItems<IAcfVariable>();
          IEnumerable<IAcfVariable> filteredVariableColl = variableColl.Where(v => v.Name == variable);
          if (filteredVariableColl.Count() > 0)
          {
            ret = filteredVariableColl.First();
          }
        }
      }
      return ret;
    }

    public static isa.IAcfConfiguration FindConfiguration(string configurationName)
    {
      isa.IAcfConfiguration ret = null;

      IAcfSolution solution = GetSolution();
      if (solution != null)
      {
        // Walks every project in the solution, keeps only those whose CamProject is an ISaGRAF 5
        // library, flattens their configurations and returns the first one with the exact name, or
        // null.
        ret = solution.Projects.Select(p => p.CamProject).OfType<IIsa5Library>()
          .SelectMany(l => l.Configurations.Cast<isa.IAcfConfiguration>())
          .FirstOrDefault(c => c.Name == configurationName);
      }

      return ret;
    }
  }//Class AddinAamUtil
}//Namespace ngiobAddin.ISaGRAF.workbench
